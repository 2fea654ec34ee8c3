// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;

namespace Rhino.Geometry
{
    public enum PointContainment { Unset = 0, Inside = 1, Outside = 2, Coincident = 3 }
    public enum CurveOrientation { Undefined = 0, CounterClockwise = 1, Clockwise = -1 }
    public enum CurveOffsetCornerStyle { None = 0, Sharp = 1 }
    public enum CurveOffsetEndStyle { None = 0, Flat = 1 }
    public enum LoftType { Normal = 0 }
    public enum BrepSolidOrientation { Unknown = 2, None = 0, Outward = 1, Inward = -1 }
    public enum BrepLoopType { Unknown = 0, Outer = 1, Inner = 2 }
    public enum ComponentIndexType { InvalidType = 0, BrepVertex = 1, BrepEdge = 2, BrepFace = 3, MeshTopologyEdge = 13 }

    [Serializable]
    public struct ComponentIndex
    {
        public ComponentIndexType ComponentIndexType;
        public int Index;
        public ComponentIndex(ComponentIndexType type, int index) { ComponentIndexType = type; Index = index; }
        public static ComponentIndex Unset => new ComponentIndex(ComponentIndexType.InvalidType, -1);
    }

    /// <summary>Base of all geometry: a plain data object that can be bounded, transformed and duplicated.</summary>
    [Serializable]
    public abstract class GeometryBase : IDisposable
    {
        Dictionary<string, string> _userStrings = new Dictionary<string, string>();
        UserDataList _userData;

        public virtual ObjectType ObjectType => ObjectType.None;
        public virtual bool IsValid => true;
        public UserDataList UserData => _userData ??= new UserDataList(this);

        /// <summary>The points that bound the geometry (vertices, control points or samples).</summary>
        protected internal abstract IEnumerable<Point3d> BoundingPoints();
        /// <summary>Moves each point of the geometry through f (SpaceMorph); false when the geometry cannot be morphed.</summary>
        protected internal virtual bool MorphPoints(Func<Point3d, Point3d> f) => false;
        /// <summary>Moves the geometry's points; subclasses transform their data.</summary>
        protected abstract void ApplyTransform(Transform xform);

        /// <summary>The index of this piece within its parent (Brep vertices, edges, faces); unset for whole geometry.</summary>
        public virtual ComponentIndex ComponentIndex() => Geometry.ComponentIndex.Unset;
        public BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(BoundingPoints());
        public BoundingBox GetBoundingBox(Transform xform) => new BoundingBox(BoundingPoints(), xform);
        /// <summary>Bounding box in the plane's coordinates.</summary>
        public BoundingBox GetBoundingBox(Plane plane) => new BoundingBox(BoundingPoints(), Geometry.Transform.ChangeBasis(Plane.WorldXY, plane));
        public bool Transform(Transform xform)
        {
            ApplyTransform(xform);
            _userData?.TransformAll(xform);
            return true;
        }

        public virtual GeometryBase Duplicate()
        {
            var copy = (GeometryBase)MemberwiseClone();
            copy.CopyFrom(this);
            return copy;
        }
        /// <summary>Deep-copies the data held in lists after a memberwise clone.</summary>
        protected virtual void CopyFrom(GeometryBase source)
        {
            _userStrings = new Dictionary<string, string>(source._userStrings);
            _userData = source._userData?.CopyTo(this);
        }


        public void Dispose() { }
    }

    /// <summary>A point object.</summary>
    [Serializable]
    public class Point : GeometryBase
    {
        public Point(Point3d location) { Location = location; }
        public Point3d Location { get; set; }
        public override ObjectType ObjectType => ObjectType.Point;
        protected internal override IEnumerable<Point3d> BoundingPoints() { yield return Location; }
        protected override void ApplyTransform(Transform xform) => Location = xform * Location;
        protected internal override bool MorphPoints(Func<Point3d, Point3d> f) { Location = f(Location); return true; }
    }
}
