// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino.Geometry
{
    /// <summary>A point-by-point deformation of space; every point of the geometry's data is moved (arcs become polylines).</summary>
    public abstract class SpaceMorph
    {
        public double Tolerance { get; set; }
        public bool QuickPreview { get; set; }
        public bool PreserveStructure { get; set; }
        public abstract Point3d MorphPoint(Point3d point);
        public bool Morph(GeometryBase geometry) => geometry != null && geometry.MorphPoints(MorphPoint);
        public bool Morph(ref Plane plane)
        {
            var o = MorphPoint(plane.Origin);
            plane = new Plane(o, MorphPoint(plane.Origin + plane.XAxis) - o, MorphPoint(plane.Origin + plane.YAxis) - o);
            return true;
        }
        public static bool IsMorphable(GeometryBase geometry) => geometry is Curve || geometry is Point || geometry is Mesh || geometry is Brep || geometry is Surface || geometry is AnnotationBase;
    }
}
