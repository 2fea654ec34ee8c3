// How a value, point or interval relates to a region.
namespace STUDIO.Core.Geometry.Enums
{
    public enum Containment
    {
        Inside,
        Outside,
        CrossesInclusive,
        Separate,
        Disjoint
    }
}
