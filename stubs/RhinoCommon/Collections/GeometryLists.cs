// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino.Collections
{
    using Rhino.Geometry;

    /// <summary>A list of points.</summary>
    [Serializable]
    public class Point3dList : List<Point3d>
    {
        public Point3dList() { }
        public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }
        public Point3dList(params Point3d[] initialPoints) : base(initialPoints) { }
    }

    [Serializable]
    public class CurveList : List<Curve>
    {
        public CurveList() { }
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
    /// <summary>
    /// The surface list here is the faces themselves, one entry per face; RhinoCommon's
    /// Brep.Surfaces holds the brep's underlying surfaces, which several faces may share.
    /// </summary>
    public class BrepSurfaceList : ComponentList<Surface> { internal BrepSurfaceList(IEnumerable<BrepFace> f) : base(f.Cast<Surface>().ToList()) { } }
    public class BrepLoopList : ComponentList<BrepLoop> { internal BrepLoopList(IList<BrepLoop> l) : base(l) { } }
    public class BrepVertexList : ComponentList<BrepVertex> { internal BrepVertexList(IList<BrepVertex> v) : base(v) { } }
    public class BrepEdgeList : ComponentList<BrepEdge> { internal BrepEdgeList(IList<BrepEdge> e) : base(e) { } }

}

namespace Rhino.Geometry
{
}
