// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino.Collections
{
    using Rhino.Geometry;

    /// <summary>A list of points.</summary>
    [Serializable]
    public class Point3dList : List<Point3d>
    {
        public Point3dList() { }
        public Point3dList(int initialCapacity) : base(initialCapacity) { }
        public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }
        public Point3dList(params Point3d[] initialPoints) : base(initialPoints) { }
        public BoundingBox BoundingBox => new BoundingBox(this);
        public int ClosestIndex(Point3d testPoint)
        {
            int best = -1; double d = double.MaxValue;
            for (int i = 0; i < Count; i++) { var x = this[i].DistanceTo(testPoint); if (x < d) { d = x; best = i; } }
            return best;
        }
        public void Add(double x, double y, double z) => Add(new Point3d(x, y, z));
        public void Transform(Transform xform) { for (int i = 0; i < Count; i++) this[i] = xform * this[i]; }
    }

    [Serializable]
    public class CurveList : List<Curve>
    {
        public CurveList() { }
        public CurveList(IEnumerable<Curve> collection) : base(collection) { }
        public void Add(Line line) => Add(new LineCurve(line));
        public void Add(Circle circle) => Add(new ArcCurve(circle));
        public void Add(Arc arc) => Add(new ArcCurve(arc));
        public void Add(Polyline polyline) => Add(new PolylineCurve(polyline));
    }
}

namespace Rhino.Geometry.Collections
{
    /// <summary>Read-only view over a list, the shape of Rhino's component lists.</summary>
    public class ComponentList<T> : IReadOnlyList<T>
    {
        internal readonly IList<T> Items;
        internal ComponentList(IList<T> items) { Items = items; }
        public int Count => Items.Count;
        public T this[int index] => Items[index];
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BrepFaceList : ComponentList<BrepFace> { internal BrepFaceList(IList<BrepFace> f) : base(f) { } }
    public class BrepSurfaceList : ComponentList<Surface> { internal BrepSurfaceList(IEnumerable<BrepFace> f) : base(f.Cast<Surface>().ToList()) { } }
    public class BrepLoopList : ComponentList<BrepLoop> { internal BrepLoopList(IList<BrepLoop> l) : base(l) { } }
    public class BrepVertexList : ComponentList<BrepVertex> { internal BrepVertexList(IList<BrepVertex> v) : base(v) { } }
    public class BrepEdgeList : ComponentList<BrepEdge> { internal BrepEdgeList(IList<BrepEdge> e) : base(e) { } }

    /// <summary>The control points of a NURBS curve (its polyline points).</summary>
    public class NurbsCurvePointList : IEnumerable<ControlPoint>
    {
        readonly NurbsCurve _curve;
        internal NurbsCurvePointList(NurbsCurve curve) { _curve = curve; }
        public int Count => _curve.Pts.Count;
        public ControlPoint this[int index] { get => new ControlPoint(_curve.Pts[index]); set => _curve.Pts[index] = value.Location; }
        public bool SetPoint(int index, Point3d point) { _curve.Pts[index] = point; return true; }
        public IEnumerator<ControlPoint> GetEnumerator() => _curve.Pts.Select(p => new ControlPoint(p)).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Rhino.Geometry
{
    [Serializable]
    public struct ControlPoint
    {
        public ControlPoint(Point3d pt) { Location = pt; Weight = 1; }
        public ControlPoint(Point3d pt, double weight) { Location = pt; Weight = weight; }
        public Point3d Location { get; set; }
        public double Weight { get; set; }
    }
}
