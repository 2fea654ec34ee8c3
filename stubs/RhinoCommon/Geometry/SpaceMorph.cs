// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino.Geometry
{
    /// <summary>A point-by-point deformation of space; every point of the geometry's data is moved (arcs become polylines).</summary>
    public abstract class SpaceMorph
    {
        public abstract Point3d MorphPoint(Point3d point);
        public bool Morph(GeometryBase geometry) => geometry != null && geometry.MorphPoints(MorphPoint);
    }
}
