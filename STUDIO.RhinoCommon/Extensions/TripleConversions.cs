// Triple (STUDIO point/vector coordinates) to and from Rhino points.
namespace STUDIO.RhinoCommon.Extensions
{
    public static class TripleConversions
    {
        public static Rhino.Geometry.Point3d ToPoint3d(this STUDIO.Core.Geometry.Triple triple) => new Rhino.Geometry.Point3d(triple.X, triple.Y, triple.Z);

        public static STUDIO.Core.Geometry.Triple ToTriple(this Rhino.Geometry.Point3d point) => new STUDIO.Core.Geometry.Triple(point.X, point.Y, point.Z);
    }
}
