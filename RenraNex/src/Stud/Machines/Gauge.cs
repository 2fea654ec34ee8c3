/*
 * Lists six gauges from G12 to G22, with G12 as the zero default.
 */
namespace RenraNex.Stud.Machines
{
    public enum Gauge
    {
        G12,
        G14,
        G16,
        G18,
        G20,
        G22
    }
}
