// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino.Geometry
{
    [Serializable]
    public struct Line : IEquatable<Line>
    {
        public Point3d From, To;
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Line(Point3d start, Vector3d span) { From = start; To = start + span; }
        public Line(Point3d start, Vector3d direction, double length) { var d = direction; d.Unitize(); From = start; To = start + d * length; }
        public Line(double x0, double y0, double z0, double x1, double y1, double z1) { From = new Point3d(x0, y0, z0); To = new Point3d(x1, y1, z1); }
        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);
        public double FromX { get => From.X; set => From.X = value; }
        public double FromY { get => From.Y; set => From.Y = value; }
        public double FromZ { get => From.Z; set => From.Z = value; }
        public double ToX { get => To.X; set => To.X = value; }
        public double ToY { get => To.Y; set => To.Y = value; }
        public double ToZ { get => To.Z; set => To.Z = value; }
        public bool IsValid => From.IsValid && To.IsValid && From != To;
        public double Length { get => From.DistanceTo(To); set { var d = UnitTangent; To = From + d * value; } }
        public Vector3d Direction => To - From;
        public Vector3d UnitTangent { get { var d = Direction; d.Unitize(); return d; } }
        public BoundingBox BoundingBox => new BoundingBox(new[] { From, To });
        public Point3d PointAt(double t) => From + (To - From) * t;
        public Point3d PointAtLength(double distance) => From + UnitTangent * distance;
        public double ClosestParameter(Point3d p) { var d = Direction; var l = d.SquareLength; return l == 0 ? 0 : ((p - From) * d) / l; }
        public Point3d ClosestPoint(Point3d p, bool limitToFiniteSegment)
        {
            var t = ClosestParameter(p);
            if (limitToFiniteSegment) t = RhinoMath.Clamp(t, 0, 1);
            return PointAt(t);
        }
        public double DistanceTo(Point3d p, bool limitToFiniteSegment) => p.DistanceTo(ClosestPoint(p, limitToFiniteSegment));
        public double MinimumDistanceTo(Point3d p) => DistanceTo(p, true);
        public double MinimumDistanceTo(Line other)
        {
            if (Intersect.Intersection.LineLine(this, other, out var a, out var b, 0, true)) return PointAt(a).DistanceTo(other.PointAt(b));
            return new[] { DistanceTo(other.From, true), DistanceTo(other.To, true), other.DistanceTo(From, true), other.DistanceTo(To, true) }.Min();
        }
        public void Flip() { var t = From; From = To; To = t; }
        public bool Transform(Transform xform) { From = xform * From; To = xform * To; return true; }
        public bool Extend(double distanceFrom, double distanceTo)
        {
            var d = UnitTangent;
            From -= d * distanceFrom; To += d * distanceTo;
            return true;
        }
        // Typed Curve (the object is a NurbsCurve): 001 GH_Member collects Select(l => l.ToNurbsCurve()).ToList() into a List<Curve>.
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
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ) { Min = new Point3d(minX, minY, minZ); Max = new Point3d(maxX, maxY, maxZ); }
        public BoundingBox(IEnumerable<Point3d> points) : this(points, Geometry.Transform.Identity) { }
        public BoundingBox(IEnumerable<Point3d> points, Transform xform)
        {
            this = Empty;
            if (points == null) return;
            foreach (var p in points) Union(xform * p);
        }
        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
        public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);
        public bool IsValid => Min.IsValid && Max.IsValid && Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => new Point3d((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2);
        public Vector3d Diagonal => Max - Min;
        public double Area { get { var d = Diagonal; return 2 * (d.X * d.Y + d.Y * d.Z + d.Z * d.X); } }
        public double Volume { get { var d = Diagonal; return d.X * d.Y * d.Z; } }
        public Point3d PointAt(double tx, double ty, double tz) => new Point3d(Min.X + tx * (Max.X - Min.X), Min.Y + ty * (Max.Y - Min.Y), Min.Z + tz * (Max.Z - Min.Z));
        public Point3d Corner(bool minX, bool minY, bool minZ) => new Point3d(minX ? Min.X : Max.X, minY ? Min.Y : Max.Y, minZ ? Min.Z : Max.Z);
        public Point3d[] GetCorners()
        {
            if (!IsValid) return null;
            return new[]
            {
                new Point3d(Min.X, Min.Y, Min.Z), new Point3d(Max.X, Min.Y, Min.Z), new Point3d(Max.X, Max.Y, Min.Z), new Point3d(Min.X, Max.Y, Min.Z),
                new Point3d(Min.X, Min.Y, Max.Z), new Point3d(Max.X, Min.Y, Max.Z), new Point3d(Max.X, Max.Y, Max.Z), new Point3d(Min.X, Max.Y, Max.Z),
            };
        }
        public Line[] GetEdges()
        {
            var c = GetCorners();
            if (c == null) return null;
            return new[] { new Line(c[0], c[1]), new Line(c[1], c[2]), new Line(c[2], c[3]), new Line(c[3], c[0]), new Line(c[4], c[5]), new Line(c[5], c[6]), new Line(c[6], c[7]), new Line(c[7], c[4]), new Line(c[0], c[4]), new Line(c[1], c[5]), new Line(c[2], c[6]), new Line(c[3], c[7]) };
        }
        public bool Contains(Point3d p) => Contains(p, false);
        public bool Contains(Point3d p, bool strict) => strict
            ? p.X > Min.X && p.X < Max.X && p.Y > Min.Y && p.Y < Max.Y && p.Z > Min.Z && p.Z < Max.Z
            : p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
        public bool Contains(BoundingBox box) => Contains(box.Min) && Contains(box.Max);
        public Point3d ClosestPoint(Point3d p) => new Point3d(RhinoMath.Clamp(p.X, Min.X, Max.X), RhinoMath.Clamp(p.Y, Min.Y, Max.Y), RhinoMath.Clamp(p.Z, Min.Z, Max.Z));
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
        public static BoundingBox Union(BoundingBox a, BoundingBox b) { var r = a; r.Union(b); return r; }
        public static BoundingBox Union(BoundingBox a, Point3d p) { var r = a; r.Union(p); return r; }
        public static BoundingBox Intersection(BoundingBox a, BoundingBox b)
        {
            var r = new BoundingBox(new Point3d(Math.Max(a.Min.X, b.Min.X), Math.Max(a.Min.Y, b.Min.Y), Math.Max(a.Min.Z, b.Min.Z)), new Point3d(Math.Min(a.Max.X, b.Max.X), Math.Min(a.Max.Y, b.Max.Y), Math.Min(a.Max.Z, b.Max.Z)));
            return r.IsValid ? r : Empty;
        }
        public void Inflate(double amount) => Inflate(amount, amount, amount);
        public void Inflate(double x, double y, double z) { if (!IsValid) return; Min -= new Vector3d(x, y, z); Max += new Vector3d(x, y, z); }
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
        public Box(Plane basePlane, GeometryBase geometry) : this(basePlane, geometry.GetBoundingBox(basePlane)) { }
        public Box(Box other) { this = other; }
        public static Box Empty => new Box(Plane.WorldXY, new Interval(0, 0), new Interval(0, 0), new Interval(0, 0));
        public static Box Unset => new Box(Plane.Unset, Interval.Unset, Interval.Unset, Interval.Unset);
        public Plane Plane { get => _plane; set => _plane = value; }
        public Interval X { get => _x; set => _x = value; }
        public Interval Y { get => _y; set => _y = value; }
        public Interval Z { get => _z; set => _z = value; }
        public bool IsValid => _plane.IsValid && _x.IsValid && _y.IsValid && _z.IsValid && _x.Min <= _x.Max && _y.Min <= _y.Max && _z.Min <= _z.Max;
        public Point3d Center => _plane.PointAt(_x.Mid, _y.Mid, _z.Mid);
        public double Volume => Math.Abs(_x.Length * _y.Length * _z.Length);
        public double Area => 2 * Math.Abs(_x.Length * _y.Length + _y.Length * _z.Length + _z.Length * _x.Length);
        public BoundingBox BoundingBox => new BoundingBox(GetCorners());
        public Point3d PointAt(double x, double y, double z) => _plane.PointAt(_x.ParameterAt(x), _y.ParameterAt(y), _z.ParameterAt(z));
        public Point3d[] GetCorners() => new[]
        {
            _plane.PointAt(_x.T0, _y.T0, _z.T0), _plane.PointAt(_x.T1, _y.T0, _z.T0), _plane.PointAt(_x.T1, _y.T1, _z.T0), _plane.PointAt(_x.T0, _y.T1, _z.T0),
            _plane.PointAt(_x.T0, _y.T0, _z.T1), _plane.PointAt(_x.T1, _y.T0, _z.T1), _plane.PointAt(_x.T1, _y.T1, _z.T1), _plane.PointAt(_x.T0, _y.T1, _z.T1),
        };
        public bool Contains(Point3d p)
        {
            _plane.RemapToPlaneSpace(p, out var q);
            return _x.IncludesParameter(q.X) && _y.IncludesParameter(q.Y) && _z.IncludesParameter(q.Z);
        }
        public Point3d ClosestPoint(Point3d p)
        {
            _plane.RemapToPlaneSpace(p, out var q);
            return _plane.PointAt(RhinoMath.Clamp(q.X, _x.Min, _x.Max), RhinoMath.Clamp(q.Y, _y.Min, _y.Max), RhinoMath.Clamp(q.Z, _z.Min, _z.Max));
        }
        public bool Transform(Transform xform)
        {
            var c = GetCorners().Select(p => xform * p).ToArray();
            var plane = new Plane(c[0], c[1] - c[0], c[3] - c[0]);
            this = new Box(plane, new Interval(0, c[0].DistanceTo(c[1])), new Interval(0, c[0].DistanceTo(c[3])), new Interval(0, c[0].DistanceTo(c[4])));
            return true;
        }
        /// <summary>Six planar quad faces (a closed polygon B-rep).</summary>
        public Brep ToBrep() => IsValid ? Brep.CreateFromBox(GetCorners()) : null;
        public Extrusion ToExtrusion() => IsValid ? Extrusion.Create(new Rectangle3d(new Plane(_plane.PointAt(0, 0, _z.T0), _plane.XAxis, _plane.YAxis), _x, _y).ToNurbsCurve(), _z.Length, true) : null;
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
        public Rectangle3d(Plane plane, Point3d cornerA, Point3d cornerB)
        {
            _plane = plane;
            plane.ClosestParameter(cornerA, out var s0, out var t0);
            plane.ClosestParameter(cornerB, out var s1, out var t1);
            _x = new Interval(s0, s1); _y = new Interval(t0, t1);
        }
        public static Rectangle3d Unset => new Rectangle3d(Plane.Unset, Interval.Unset, Interval.Unset);
        public Plane Plane { get => _plane; set => _plane = value; }
        public Interval X => _x;
        public Interval Y => _y;
        public double Width => Math.Abs(_x.Length);
        public double Height => Math.Abs(_y.Length);
        public double Area => Width * Height;
        public double Circumference => 2 * (Width + Height);
        public bool IsValid => _plane.IsValid && _x.IsValid && _y.IsValid;
        public Point3d Center => _plane.PointAt(_x.Mid, _y.Mid);
        public BoundingBox BoundingBox => new BoundingBox(ToPolyline());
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
        public Polyline(int initialCapacity) : base(initialCapacity) { }
        public Polyline(IEnumerable<Point3d> points) : base(points) { }
        public bool IsValid => Count >= 2;
        public bool IsClosed => Count > 2 && this[0].DistanceTo(this[Count - 1]) <= RhinoMath.ZeroTolerance;
        public bool IsClosedWithinTolerance(double tolerance) => Count > 2 && this[0].DistanceTo(this[Count - 1]) <= tolerance;
        public int SegmentCount => Math.Max(0, Count - 1);
        public double Length { get { double l = 0; for (int i = 1; i < Count; i++) l += this[i - 1].DistanceTo(this[i]); return l; } }
        public Line SegmentAt(int index) => new Line(this[index], this[index + 1]);
        public Line[] GetSegments() => Enumerable.Range(0, SegmentCount).Select(SegmentAt).ToArray();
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
        public Point3d CenterPoint()
        {
            if (Count == 0) return Point3d.Unset;
            var pts = IsClosed ? this.Take(Count - 1).ToList() : this.ToList();
            return new Point3d(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
        }
        public BoundingBox BoundingBox => new BoundingBox(this);
        public bool Transform(Transform xform) { for (int i = 0; i < Count; i++) this[i] = xform * this[i]; return true; }
        public Polyline Duplicate() => new Polyline(this);
        public PolylineCurve ToPolylineCurve() => new PolylineCurve(this);
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(this);
    }

    [Serializable]
    public struct Circle
    {
        public Plane Plane;
        public double Radius;
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        public Circle(double radius) : this(Plane.WorldXY, radius) { }
        public Circle(Point3d center, double radius) : this(new Plane(center, Vector3d.XAxis, Vector3d.YAxis), radius) { }
        public Circle(Plane plane, Point3d center, double radius) { Plane = plane; Plane.Origin = center; Radius = radius; }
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
        public bool IsValid => Plane.IsValid && Radius > 0;
        public Point3d Center { get => Plane.Origin; set => Plane.Origin = value; }
        public Vector3d Normal => Plane.ZAxis;
        public double Diameter { get => 2 * Radius; set => Radius = value / 2; }
        public double Circumference => 2 * Math.PI * Radius;
        public BoundingBox BoundingBox { get { var me = this; return new BoundingBox(Enumerable.Range(0, 64).Select(i => me.PointAt(i * Math.PI / 32))); } }
        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        public Vector3d TangentAt(double t) { var v = Plane.XAxis * -Math.Sin(t) + Plane.YAxis * Math.Cos(t); v.Unitize(); return v; }
        public bool ClosestParameter(Point3d p, out double t) { Plane.ClosestParameter(p, out var u, out var v); t = Math.Atan2(v, u); if (t < 0) t += 2 * Math.PI; return true; }
        public Point3d ClosestPoint(Point3d p) { ClosestParameter(p, out var t); return PointAt(t); }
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
        public bool IsValid => Plane.IsValid && Radius > 0 && AngleDomain.Length != 0;
        public double Angle => AngleDomain.Length;
        public Point3d Center => Plane.Origin;
        public double Length => Math.Abs(Angle) * Radius;
        public Point3d StartPoint => PointAt(AngleDomain.T0);
        public Point3d MidPoint => PointAt(AngleDomain.Mid);
        public Point3d EndPoint => PointAt(AngleDomain.T1);
        public Point3d PointAt(double t) => Plane.PointAt(Radius * Math.Cos(t), Radius * Math.Sin(t));
        public BoundingBox BoundingBox() { var me = this; return new BoundingBox(Enumerable.Range(0, 33).Select(i => me.PointAt(me.AngleDomain.ParameterAt(i / 32.0)))); }
        public bool Transform(Transform xform) { var c = new Circle(Plane, Radius); c.Transform(xform); Plane = c.Plane; Radius = c.Radius; return true; }
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(this);
    }
}
