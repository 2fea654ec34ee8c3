// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
// Hidden-line drawing WITHOUT hidden-line removal: every edge of the added breps is projected onto the view plane
// (in the view's own coordinates, as Rhino gives them) and reported Visible; nothing is ever Hidden.
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public class ViewportInfo
    {
        Point3d _location; Vector3d _direction = -Vector3d.ZAxis, _up = Vector3d.YAxis;
        public bool IsParallelProjection { get; set; }
        public bool SetCameraLocation(Point3d location) { _location = location; return location.IsValid; }
        public bool SetCameraDirection(Vector3d direction) { _direction = direction; return !direction.IsZero; }
        public bool SetCameraUp(Vector3d up) { _up = up; return !up.IsZero; }
        /// <summary>The camera frame: X to the right, Y up, Z back towards the viewer.</summary>
        internal Plane CameraFrame()
        {
            var z = -_direction; z.Unitize();
            var x = Vector3d.CrossProduct(_up, z); x.Unitize();
            return new Plane(_location, x, Vector3d.CrossProduct(z, x));
        }
    }
}

namespace Rhino.Geometry
{
    public class HiddenLineDrawingParameters
    {
        internal ViewportInfo Viewport;
        internal readonly List<GeometryBase> Geometry = new List<GeometryBase>();
        public double AbsoluteTolerance { get; set; }
        public bool SetViewport(ViewportInfo viewport) { Viewport = viewport; return viewport != null; }
        public bool AddGeometry(GeometryBase geometry, object tag) { if (geometry == null) return false; Geometry.Add(geometry); return true; }
    }

    public class HiddenLineDrawingSegment
    {
        public enum Visibility { Unset = 0, Visible = 1, Hidden = 2 }
        public Curve CurveGeometry { get; internal set; }
        public Visibility SegmentVisibility { get; internal set; }
    }

    public class HiddenLineDrawing
    {
        readonly List<HiddenLineDrawingSegment> _segments = new List<HiddenLineDrawingSegment>();
        public IEnumerable<HiddenLineDrawingSegment> Segments => _segments;

        /// <summary>Brep edges in the view's coordinates, flattened onto its plane; all Visible (no hidden-line removal).</summary>
        public static HiddenLineDrawing Compute(HiddenLineDrawingParameters parameters, bool multipleThreads)
        {
            var toView = Transform.PlanarProjection(Plane.WorldXY) * Transform.ChangeBasis(Plane.WorldXY, parameters.Viewport.CameraFrame());
            var drawing = new HiddenLineDrawing();
            foreach (var curve in parameters.Geometry.OfType<Brep>().SelectMany(b => b.DuplicateEdgeCurves()))
            {
                curve.Transform(toView);
                drawing._segments.Add(new HiddenLineDrawingSegment { CurveGeometry = curve, SegmentVisibility = HiddenLineDrawingSegment.Visibility.Visible });
            }
            return drawing;
        }
    }
}
