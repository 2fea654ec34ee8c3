/*
 * Exposes a single read-only material thickness value.
 */
namespace RenraNex.Members
{
    public interface IHasMaterialThickness
    {
        double MaterialThickness { get; }
    }
}
