/*
 * Generic contract pairing a checker's Name with a Check that returns a HealthCheckResult for one
 * object of type T.
 */
namespace RenraNex.Utility.QC
{
    public interface IHealthChecker<T>
    {
        string Name { get; }
        HealthCheckResult Check(T objectToCheck);
    }
}
