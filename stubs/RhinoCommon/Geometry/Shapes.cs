// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino.Geometry
{
    [Serializable]
    public struct Line : IEquatable<Line>
    {
        public Point3d From, To;
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Line(Point3d start, Vector3d direction, double length) { var d = direction; d.Unitize(); From = start; To = start + d * length; }
        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);
        public bool IsValid => From.IsValid && To.IsValid && From != To;
        public double Length { get => From.DistanceTo(To); set { var d = UnitTangent; To = From + d * value; } }
        public Vector3d Direction => To - From;
        public Vector3d UnitTangent { get { var d = Direction; d.Unitize(); return d; } }
        public BoundingBox BoundingBox => new BoundingBox(new[] { From, To });
        public Point3d PointAt(double t) => From + (To - From) * t;
        public double ClosestParameter(Point3d p) { var d = Direction; var l = d.SquareLength; return l == 0 ? 0 : ((p - From) * d) / l; }
        public Point3d ClosestPoint(Point3d p, bool limitToFiniteSegment)
        {
            var t = ClosestParameter(p);
            if (limitToFiniteSegment) t = RhinoMath.Clamp(t, 0, 1);
            return PointAt(t);
        }
        public double DistanceTo(Point3d p, bool limitToFiniteSegment) => p.DistanceTo(ClosestPoint(p, limitToFiniteSegment));
        public bool Transform(Transform xform) { From = xform * From; To = xform * To; return true; }
        // Typed Curve (the object is a NurbsCurve): RenraNex.GH.Core GH_Member collects Select(l => l.ToNurbsCurve()).ToList() into a List<Curve>.
        public Curve ToNurbsCurve() => new NurbsCurve(new[] { From, To });
        public static bool operator ==(Line a, Line b) => a.From == b.From && a.To == b.To;
        public static bool operator !=(Line a, Line b) => !(a == b);
        public bool Equals(Line o) => this == o;
        public override bool Equals(object obj) => obj is Line l && this == l;
        public override int GetHashCode() => From.GetHashCode() ^ (To.GetHashCode() * 31);
        public override string ToString() => $"{From},{To}";
    }

    [Serializable]
    public struct BoundingBox : IEquatable<BoundingBox>
    {
        public Point3d Min, Max;
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }
        public BoundingBox(IEnumerable<Point3d> points) : this(points, Geometry.Transform.Identity) { }
        public BoundingBox(IEnumerable<Point3d> points, Transform xform)
        {
            this = Empty;
            if (points == null) return;
            foreach (var p in points) Union(xform * p);
        }
        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
        public bool IsValid => Min.IsValid && Max.IsValid && Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => new Point3d((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2);
        public Point3d[] GetCorners()
        {
            if (!IsValid) return null;
            return new[]
            {
                new Point3d(Min.X, Min.Y, Min.Z), new Point3d(Max.X, Min.Y, Min.Z), new Point3d(Max.X, Max.Y, Min.Z), new Point3d(Min.X, Max.Y, Min.Z),
                new Point3d(Min.X, Min.Y, Max.Z), new Point3d(Max.X, Min.Y, Max.Z), new Point3d(Max.X, Max.Y, Max.Z), new Point3d(Min.X, Max.Y, Max.Z),
            };
        }
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            if (!IsValid) { this = other; return; }
            Min = new Point3d(Math.Min(Min.X, other.Min.X), Math.Min(Min.Y, other.Min.Y), Math.Min(Min.Z, other.Min.Z));
            Max = new Point3d(Math.Max(Max.X, other.Max.X), Math.Max(Max.Y, other.Max.Y), Math.Max(Max.Z, other.Max.Z));
        }
        public void Union(Point3d p)
        {
            if (!p.IsValid) return;
            if (!IsValid) { Min = Max = p; return; }
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }
        public bool Transform(Transform xform)
        {
            if (!IsValid) return false;
            this = new BoundingBox(GetCorners(), xform);
            return true;
        }
        public Brep ToBrep() => IsValid ? new Box(this).ToBrep() : null;
        public static bool operator ==(BoundingBox a, BoundingBox b) => a.Min == b.Min && a.Max == b.Max;
        public static bool operator !=(BoundingBox a, BoundingBox b) => !(a == b);
        public bool Equals(BoundingBox o) => this == o;
        public override bool Equals(object obj) => obj is BoundingBox b && this == b;
        public override int GetHashCode() => Min.GetHashCode() ^ (Max.GetHashCode() * 31);
        public override string ToString() => $"{Min} - {Max}";
    }

    [Serializable]
    public struct Box : IEquatable<Box>
    {
        Plane _plane;
        Interval _x, _y, _z;
        public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize) { _plane = basePlane; _x = xSize; _y = ySize; _z = zSize; }
        public Box(BoundingBox bbox) : this(Plane.WorldXY, new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), new Interval(bbox.Min.Z, bbox.Max.Z)) { }
        public Box(Plane basePlane, BoundingBox bbox) : this(basePlane, new Interval(bbox.Min.X, bbox.Max.X), new Interval(bbox.Min.Y, bbox.Max.Y), new Interval(bbox.Min.Z, bbox.Max.Z)) { }
        public Box(Plane basePlane, IEnumerable<Point3d> points) : this(basePlane, new BoundingBox(points, Geometry.Transform.ChangeBasis(Plane.WorldXY, basePlane))) { }
        public static Box Unset => new Box(Plane.Unset, Interval.Unset, Interval.Unset, Interval.Unset);
        public Plane Plane { get => _plane; set => _plane = value; }
        public Interval X { get => _x; set => _x = value; }
        public Interval Y { get => _y; set => _y = value; }
        public Interval Z { get => _z; set => _z = value; }
        public bool IsValid => _plane.IsValid && _x.IsValid && _y.IsValid && _z.IsValid && _x.Min <= _x.Max && _y.Min <= _y.Max && _z.Min <= _z.Max;
        public Point3d Center => _plane.PointAt(_x.Mid, _y.Mid, _z.Mid);
        public double Volume => Math.Abs(_x.Length * _y.Length * _z.Length);
        public BoundingBox BoundingBox => new BoundingBox(GetCorners());
        public Point3d[] GetCorners() => new[]
        {
            _plane.PointAt(_x.T0, _y.T0, _z.T0), _plane.PointAt(_x.T1, _y.T0, _z.T0), _plane.PointAt(_x.T1, _y.T1, _z.T0), _plane.PointAt(_x.T0, _y.T1, _z.T0),
            _plane.PointAt(_x.T0, _y.T0, _z.T1), _plane.PointAt(_x.T1, _y.T0, _z.T1), _plane.PointAt(_x.T1, _y.T1, _z.T1), _plane.PointAt(_x.T0, _y.T1, _z.T1),
        };
        public bool Transform(Transform xform)
        {
            var c = GetCorners().Select(p => xform * p).ToArray();
            var plane = new Plane(c[0], c[1] - c[0], c[3] - c[0]);
            this = new Box(plane, new Interval(0, c[0].DistanceTo(c[1])), new Interval(0, c[0].DistanceTo(c[3])), new Interval(0, c[0].DistanceTo(c[4])));
            return true;
        }
        /// <summary>Six planar quad faces (a closed polygon B-rep).</summary>
        public Brep ToBrep() => IsValid ? Brep.CreateFromBox(GetCorners()) : null;
        public static bool operator ==(Box a, Box b) => a._plane == b._plane && a._x == b._x && a._y == b._y && a._z == b._z;
        public static bool operator !=(Box a, Box b) => !(a == b);
        public bool Equals(Box o) => this == o;
        public override bool Equals(object obj) => obj is Box b && this == b;
        public override int GetHashCode() => _plane.GetHashCode() ^ _x.GetHashCode() ^ (_y.GetHashCode() * 31) ^ (_z.GetHashCode() * 7);
    }

    [Serializable]
    public struct Rectangle3d
    {
        Plane _plane; Interval _x, _y;
        public Rectangle3d(Plane plane, Interval width, Interval height) { _plane = plane; _x = width; _y = height; }
        public Rectangle3d(Plane plane, double width, double height) : this(plane, new Interval(0, width), new Interval(0, height)) { }
        public Plane Plane { get => _plane; set => _plane = value; }
        public Interval X => _x;
        public Interval Y => _y;
        public double Width => Math.Abs(_x.Length);
        public double Height => Math.Abs(_y.Length);
        public bool IsValid => _plane.IsValid && _x.IsValid && _y.IsValid;
        public Point3d Corner(int index) => index == 0 ? _plane.PointAt(_x.T0, _y.T0) : index == 1 ? _plane.PointAt(_x.T1, _y.T0) : index == 2 ? _plane.PointAt(_x.T1, _y.T1) : _plane.PointAt(_x.T0, _y.T1);
        public Polyline ToPolyline() => new Polyline(new[] { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) });
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(ToPolyline());
        public bool Transform(Transform xform)
        {
            var me = this;
            var c = Enumerable.Range(0, 4).Select(i => xform * me.Corner(i)).ToArray();
            this = new Rectangle3d(new Plane(c[0], c[1] - c[0], c[3] - c[0]), c[0].DistanceTo(c[1]), c[0].DistanceTo(c[3]));
            return true;
        }
    }

    /// <summary>An ordered list of points.</summary>
    [Serializable]
    public class Polyline : Rhino.Collections.Point3dList
    {
        public Polyline() { }
        public Polyline(IEnumerable<Point3d> points) : base(points) { }
        public int SegmentCount => Math.Max(0, Count - 1);
        public Line SegmentAt(int index) => new Line(this[index], this[index + 1]);
        public Point3d PointAt(double t)
        {
            if (Count == 0) return Point3d.Unset;
            if (t <= 0) return this[0];
            if (t >= Count - 1) return this[Count - 1];
            int i = (int)Math.Floor(t);
            return SegmentAt(i).PointAt(t - i);
        }
        public double ClosestParameter(Point3d p)
        {
            double best = double.MaxValue, bt = 0;
            for (int i = 0; i < SegmentCount; i++)
            {
                var s = SegmentAt(i); var t = RhinoMath.Clamp(s.ClosestParameter(p), 0, 1);
                var d = s.PointAt(t).DistanceTo(p);
                if (d < best) { best = d; bt = i + t; }
            }
            return bt;
        }
        public Point3d ClosestPoint(Point3d p) => PointAt(ClosestParameter(p));
        public PolylineCurve ToPolylineCurve() => new PolylineCurve(this);
    }

    [Serializable]
    public struct Circle
    {
        public Plane Plane;
        public double Radius;
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        /// <summary>Circle through three points.</summary>
        public Circle(Point3d a, Point3d b, Point3d c)
        {
            var ab = b - a; var ac = c - a;
            var n = Vector3d.CrossProduct(ab, ac);
            var d = 2 * n.SquareLength;
            if (d == 0) { Plane = Plane.Unset; Radius = 0; return; }
            var center = a + (Vector3d.CrossProduct(n, ab) * ac.SquareLength + Vector3d.CrossProduct(ac, n) * ab.SquareLength) / d;
            Plane = new Plane(center, a - center, Vector3d.CrossProduct(n, a - center));
            Radius = center.DistanceTo(a);
        }
        public static Circle Unset => new Circle(Plane.Unset, RhinoMath.UnsetValue);
        public bool ClosestParameter(Point3d p, out double t) { Plane.ClosestParameter(p, out var u, out var v); t = Math.Atan2(v, u); if (t < 0) t += 2 * Math.PI; return true; }
        public bool Transform(Transform xform) { var pl = Plane; var r = xform * (pl.Origin + pl.XAxis * Radius); pl.Transform(xform); Radius = pl.Origin.DistanceTo(r); Plane = pl; return true; }
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(this);
    }

    [Serializable]
    public struct Arc
    {
        public Plane Plane;
        public double Radius;
        public Interval AngleDomain;
        public Arc(Plane plane, double radius, double angleRadians) { Plane = plane; Radius = radius; AngleDomain = new Interval(0, angleRadians); }
        public Arc(Circle circle, double angleRadians) : this(circle.Plane, circle.Radius, angleRadians) { }
        public Arc(Circle circle, Interval angleIntervalRadians) { Plane = circle.Plane; Radius = circle.Radius; AngleDomain = angleIntervalRadians; }
        /// <summary>Arc through start, interior and end points.</summary>
        public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
        {
            // The circle's plane has its X axis towards the start and turns start -> interior -> end counter-clockwise.
            var c = new Circle(startPoint, pointOnInterior, endPoint);
            Plane = c.Plane; Radius = c.Radius;
            c.ClosestParameter(endPoint, out var te);
            AngleDomain = new Interval(0, te);
        }
        public double Angle => AngleDomain.Length;
        public Point3d Center => Plane.Origin;
        public Point3d StartPoint => PointAt(AngleDomain.T0);
        public Point3d EndPoint => PointAt(AngleDomain.T1);
        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        public bool Transform(Transform xform) { var c = new Circle(Plane, Radius); c.Transform(xform); Plane = c.Plane; Radius = c.Radius; return true; }
    }
}
