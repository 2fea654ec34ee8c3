// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;

namespace Rhino.Geometry
{
    public enum PointContainment { Unset = 0, Inside = 1, Outside = 2, Coincident = 3 }
    public enum CurveOrientation { Undefined = 0, CounterClockwise = 1, Clockwise = -1 }
    public enum CurveOffsetCornerStyle { None = 0, Sharp = 1, Round = 2, Smooth = 3, Chamfer = 4 }
    public enum CurveOffsetEndStyle { None = 0, Flat = 1, Round = 2 }
    public enum LoftType { Normal = 0, Loose = 1, Tight = 2, Straight = 3, Developable = 4, Uniform = 5 }
    public enum BrepSolidOrientation { Unknown = 2, None = 0, Outward = 1, Inward = -1 }
    public enum BrepLoopType { Unknown = 0, Outer = 1, Inner = 2, Slit = 3, CurveOnSurface = 4, PointOnSurface = 5 }
    public enum ComponentIndexType { InvalidType = 0, BrepVertex = 1, BrepEdge = 2, BrepFace = 3, BrepTrim = 4, BrepLoop = 5, MeshVertex = 11, MeshTopologyVertex = 12, MeshTopologyEdge = 13, MeshFace = 14, PolycurveSegment = 31, NoType = 268435455 }

    [Serializable]
    public struct ComponentIndex
    {
        public ComponentIndexType ComponentIndexType;
        public int Index;
        public ComponentIndex(ComponentIndexType type, int index) { ComponentIndexType = type; Index = index; }
        public static ComponentIndex Unset => new ComponentIndex(ComponentIndexType.InvalidType, -1);
        public bool IsUnset() => ComponentIndexType == ComponentIndexType.InvalidType && Index == -1;
    }

    /// <summary>Base of all geometry: a plain data object that can be bounded, transformed and duplicated.</summary>
    [Serializable]
    public abstract class GeometryBase : IDisposable
    {
        Dictionary<string, string> _userStrings = new Dictionary<string, string>();
        UserDataList _userData;

        public virtual ObjectType ObjectType => ObjectType.None;
        public virtual bool IsValid => true;
        public bool IsDocumentControlled => false;
        public virtual bool IsDeformable => true;
        public virtual bool HasBrepForm => false;
        public UserDataList UserData => _userData ??= new UserDataList(this);
        public int UserStringCount => _userStrings.Count;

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
        public BoundingBox GetBoundingBox(Plane plane, out Box worldBox)
        {
            var bb = GetBoundingBox(plane);
            worldBox = bb.IsValid ? new Box(plane, bb) : Box.Unset;
            return bb;
        }
        public bool Transform(Transform xform)
        {
            ApplyTransform(xform);
            _userData?.TransformAll(xform);
            return true;
        }
        public bool Translate(Vector3d translationVector) => Transform(Geometry.Transform.Translation(translationVector));
        public bool Translate(double x, double y, double z) => Translate(new Vector3d(x, y, z));
        public bool Rotate(double angleRadians, Vector3d rotationAxis, Point3d rotationCenter) => Transform(Geometry.Transform.Rotation(angleRadians, rotationAxis, rotationCenter));
        public bool Scale(double scaleFactor) => Transform(Geometry.Transform.Scale(Point3d.Origin, scaleFactor));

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
        public GeometryBase DuplicateShallow() => Duplicate();

        public bool SetUserString(string key, string value) { if (value == null) _userStrings.Remove(key); else _userStrings[key] = value; return true; }
        public string GetUserString(string key) => _userStrings.TryGetValue(key, out var v) ? v : null;
        public System.Collections.Specialized.NameValueCollection GetUserStrings()
        {
            var c = new System.Collections.Specialized.NameValueCollection();
            foreach (var kv in _userStrings) c.Add(kv.Key, kv.Value);
            return c;
        }
        public bool DeleteUserString(string key) => _userStrings.Remove(key);
        public void DeleteAllUserStrings() => _userStrings.Clear();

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
