// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
// Every curve is held as a list of points (a polyline); arcs and circles also keep their exact shape.
// The curve parameter runs over Domain, mapped linearly onto the polyline's point index (or the arc angle).
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    [Serializable]
    public abstract class Curve : GeometryBase
    {
        internal List<Point3d> Pts = new List<Point3d>();
        internal Arc? Shape; // exact arc or circle, when the curve is one
        internal List<double> K; // parameters of the points (chord lengths) when not 0, 1, 2, ...
        Interval _domain;
        bool _domainSet;

        protected Curve() { }

        public override ObjectType ObjectType => ObjectType.Curve;
        public override bool IsValid => Pts.Count >= 2;
        Interval Natural => K != null && K.Count == Pts.Count && K.Count > 1 ? new Interval(K[0], K[K.Count - 1]) : new Interval(0, Math.Max(1, Pts.Count - 1));
        public virtual Interval Domain { get => _domainSet ? _domain : Natural; set { _domain = value; _domainSet = true; } }
        /// <summary>Chord-length parameters, as Rhino gives lines and NURBS curves through points.</summary>
        internal void UseChordLengths()
        {
            K = new List<double> { 0 };
            for (int i = 1; i < Pts.Count; i++) K.Add(K[i - 1] + Pts[i - 1].DistanceTo(Pts[i]));
            if (K[K.Count - 1] == 0) K = null;
        }

        internal double ToIndex(double t)
        {
            var nat = Natural;
            var u = nat.ParameterAt(Domain.NormalizedParameterAt(t));
            if (K == null || K.Count != Pts.Count) return nat.NormalizedParameterAt(u) * (Pts.Count - 1);
            for (int k = 0; k < K.Count - 1; k++)
                if (u <= K[k + 1] || k == K.Count - 2) return k + (K[k + 1] == K[k] ? 0 : (u - K[k]) / (K[k + 1] - K[k]));
            return 0;
        }
        internal double FromIndex(double i)
        {
            var nat = Natural;
            double u;
            if (K == null || K.Count != Pts.Count) u = nat.ParameterAt(Pts.Count <= 1 ? 0 : i / (Pts.Count - 1));
            else { int k = Math.Max(0, Math.Min((int)Math.Floor(i), K.Count - 2)); u = K[k] + (i - k) * (K[k + 1] - K[k]); }
            return Domain.ParameterAt(nat.NormalizedParameterAt(u));
        }

        public virtual Point3d PointAt(double t)
        {
            if (Shape is Arc a) return a.PointAt(a.AngleDomain.ParameterAt(Domain.NormalizedParameterAt(t)));
            if (Pts.Count == 0) return Point3d.Unset;
            var i = RhinoMath.Clamp(ToIndex(t), 0, Pts.Count - 1);
            int k = Math.Min((int)Math.Floor(i), Pts.Count - 2);
            if (k < 0) return Pts[0];
            return new Line(Pts[k], Pts[k + 1]).PointAt(i - k);
        }
        public Point3d PointAtStart => PointAt(Domain.T0);
        public Point3d PointAtEnd => PointAt(Domain.T1);
        public virtual bool IsClosed => Pts.Count > 2 && Pts[0].DistanceTo(Pts[Pts.Count - 1]) <= RhinoMath.ZeroTolerance;
        public bool IsPlanar() => IsPlanar(RhinoMath.ZeroTolerance * 1e3);
        public bool IsPlanar(double tolerance) => TryGetPlane(out _, tolerance) || IsLinear(tolerance);
        public bool IsLinear() => IsLinear(RhinoMath.ZeroTolerance * 1e3);
        public bool IsLinear(double tolerance)
        {
            if (Shape.HasValue || Pts.Count < 2) return false;
            var l = new Line(Pts[0], Pts[Pts.Count - 1]);
            if (l.Length <= tolerance) return false;
            return Pts.All(p => l.DistanceTo(p, false) <= tolerance);
        }
        public bool IsPolyline() => !Shape.HasValue && Pts.Count >= 2;
        public bool IsCircle() => Shape is Arc a && Math.Abs(Math.Abs(a.Angle) - 2 * Math.PI) <= 1e-9;
        public bool TryGetPolyline(out Polyline polyline)
        {
            polyline = IsPolyline() ? new Polyline(Pts) : null;
            return polyline != null;
        }
        public bool TryGetPlane(out Plane plane) => TryGetPlane(out plane, RhinoMath.ZeroTolerance * 1e3);
        public bool TryGetPlane(out Plane plane, double tolerance)
        {
            if (Shape is Arc a) { plane = a.Plane; return true; }
            plane = Plane.Unset;
            if (Pts.Count < 3 || IsLinear(tolerance)) return false;
            if (Plane.FitPlaneToPoints(Pts, out var fit) != PlaneFitResult.Success) return false;
            if (!Pts.All(p => Math.Abs(fit.DistanceTo(p)) <= Math.Max(tolerance, 1e-9))) return false;
            // Rhino puts a closed curve's plane normal along the curve's counter-clockwise direction.
            fit.Origin = Pts[0];
            plane = fit;
            return true;
        }
        public bool TryGetCircle(out Circle circle) => TryGetCircle(out circle, RhinoMath.ZeroTolerance);
        public bool TryGetCircle(out Circle circle, double tolerance)
        {
            // The tolerance is ignored here: only a curve built from an exact arc or circle
            // counts, whereas Rhino also accepts a curve that matches a circle within the
            // tolerance.
            circle = Circle.Unset;
            if (!IsCircle()) return false;
            var a = Shape.Value;
            circle = new Circle(a.Plane, a.Radius);
            return true;
        }
        public virtual Curve DuplicateCurve() => (Curve)Duplicate();
        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            Pts = new List<Point3d>(((Curve)source).Pts);
            if (K != null) K = new List<double>(K);
        }
        public virtual bool Reverse()
        {
            // Domain is left as it was in this stub, while Rhino changes a reversed curve's domain
            // from [a, b] to [-b, -a].
            Pts.Reverse();
            if (K != null) { var a0 = K[0]; var an = K[K.Count - 1]; K = Enumerable.Reverse(K).Select(k => a0 + an - k).ToList(); }
            if (Shape is Arc a)
            {
                var x = a.EndPoint - a.Center; var z = -a.Plane.ZAxis;
                Shape = new Arc(new Plane(a.Center, x, Vector3d.CrossProduct(z, x)), a.Radius, Math.Abs(a.Angle));
            }
            return true;
        }
        protected internal override IEnumerable<Point3d> BoundingPoints() => Pts;
        protected internal override bool MorphPoints(Func<Point3d, Point3d> f) { Pts = Pts.Select(f).ToList(); Shape = null; K = null; return true; }
        protected override void ApplyTransform(Transform xform)
        {
            for (int i = 0; i < Pts.Count; i++) Pts[i] = xform * Pts[i];
            if (Shape is Arc a) { a.Transform(xform); Shape = a; }
        }

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            var pl = new Polyline(Pts);
            t = FromIndex(pl.ClosestParameter(testPoint));
            if (Shape is Arc a)
            {
                var c = new Circle(a.Plane, a.Radius);
                c.ClosestParameter(testPoint, out var ang);
                if (ang > a.AngleDomain.Max && Math.Abs(a.Angle) < 2 * Math.PI) ang = testPoint.DistanceTo(a.StartPoint) < testPoint.DistanceTo(a.EndPoint) ? a.AngleDomain.T0 : a.AngleDomain.T1;
                t = Domain.ParameterAt(a.AngleDomain.NormalizedParameterAt(ang));
            }
            return true;
        }

        /// <summary>Winding about the plane's normal (signed area of the points in plane coordinates).</summary>
        public CurveOrientation ClosedCurveOrientation(Plane plane)
        {
            if (!IsClosed) return CurveOrientation.Undefined;
            var a = SignedArea(Pts, plane);
            return a > 0 ? CurveOrientation.CounterClockwise : a < 0 ? CurveOrientation.Clockwise : CurveOrientation.Undefined;
        }
        internal static double SignedArea(IList<Point3d> pts, Plane plane)
        {
            double a = 0;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                plane.ClosestParameter(pts[i], out var x0, out var y0);
                plane.ClosestParameter(pts[i + 1], out var x1, out var y1);
                a += x0 * y1 - x1 * y0;
            }
            return a / 2;
        }

        /// <summary>Point in closed planar polygon (even-odd rule in the plane's coordinates).</summary>
        public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
        {
            if (!IsClosed) return PointContainment.Unset;
            var pl = new Polyline(Pts);
            if (pl.ClosestPoint(plane.ClosestPoint(testPoint)).DistanceTo(plane.ClosestPoint(testPoint)) <= tolerance) return PointContainment.Coincident;
            return PolygonContains(Pts, testPoint, plane) ? PointContainment.Inside : PointContainment.Outside;
        }
        internal static bool PolygonContains(IList<Point3d> pts, Point3d p, Plane plane)
        {
            plane.ClosestParameter(p, out var px, out var py);
            bool inside = false;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
            {
                plane.ClosestParameter(pts[i], out var xi, out var yi);
                plane.ClosestParameter(pts[j], out var xj, out var yj);
                if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi) inside = !inside;
            }
            return inside;
        }


        /// <summary>Orthogonal projection of the curve's points onto the plane.</summary>
        public static Curve ProjectToPlane(Curve curve, Plane plane)
        {
            var c = curve.DuplicateCurve();
            c.Transform(Geometry.Transform.PlanarProjection(plane));
            return c;
        }


        /// <summary>Needs a geometry kernel. Simplest usable result: the first curve kept as it is,
        /// followed by the closed subtracted curves that lie wholly inside it (they become holes when
        /// passed to Brep.CreatePlanarBreps); subtracted curves that cross the boundary are ignored.</summary>
        public static Curve[] CreateBooleanDifference(Curve curveA, IEnumerable<Curve> subtractors, double tolerance)
        {
            if (curveA == null || !curveA.IsClosed) return Array.Empty<Curve>();
            if (!curveA.TryGetPlane(out var plane)) plane = Plane.WorldXY;
            var r = new List<Curve> { curveA.DuplicateCurve() };
            foreach (var s in subtractors ?? Enumerable.Empty<Curve>())
                if (s != null && s.IsClosed && s.Pts.All(p => PolygonContains(curveA.Pts, p, plane))) r.Add(s.DuplicateCurve());
            return r.ToArray();
        }
        /// <summary>Needs a geometry kernel. Simplest usable result: the input closed curves, unchanged.</summary>
        public static Curve[] CreateBooleanUnion(IEnumerable<Curve> curves, double tolerance) => curves.Where(c => c != null && c.IsClosed).Select(c => c.DuplicateCurve()).ToArray();

        /// <summary>Offset of a planar polyline: each segment moved sideways by the distance, neighbours met at sharp corners.</summary>
        public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            // The tolerance and cornerStyle arguments are ignored in this stub, so corners are
            // always sharp, whereas Rhino applies the requested corner style and returns a curve
            // within the given tolerance.
            var pts = Pts;
            if (pts.Count < 2) return null;
            bool closed = IsClosed;
            var n = plane.ZAxis;
            var segs = new List<Line>();
            for (int i = 0; i < pts.Count - 1; i++)
            {
                var dir = pts[i + 1] - pts[i];
                var side = Vector3d.CrossProduct(dir, n); side.Unitize();
                segs.Add(new Line(pts[i] + side * distance, pts[i + 1] + side * distance));
            }
            var r = new List<Point3d>();
            for (int i = 0; i < segs.Count; i++)
            {
                if (i == 0 && !closed) { r.Add(segs[0].From); continue; }
                var prev = segs[(i - 1 + segs.Count) % segs.Count];
                r.Add(Intersect.Intersection.LineLine(prev, segs[i], out var a, out _, 0, false) ? prev.PointAt(a) : segs[i].From);
            }
            r.Add(closed ? r[0] : segs[segs.Count - 1].To);
            return new Curve[] { new PolylineCurve(r) };
        }
        public Curve[] Offset(Point3d directionPoint, Vector3d normal, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            // Only the start point is used to place the offset plane, and tolerance and
            // cornerStyle pass on to the sharp-corner offset above, so results differ from Rhino
            // for any corner style other than sharp.
            var plane = new Plane(PointAtStart, normal);
            var probe = Offset(plane, distance, tolerance, cornerStyle);
            if (probe == null) return null;
            var other = Offset(plane, -distance, tolerance, cornerStyle);
            var dp = new Polyline(probe[0].Pts).ClosestPoint(directionPoint).DistanceTo(directionPoint);
            var dn = new Polyline(other[0].Pts).ClosestPoint(directionPoint).DistanceTo(directionPoint);
            return dp <= dn ? probe : other;
        }
        /// <summary>With an end style other than None, the offset is closed back onto this curve by straight ends.</summary>
        public Curve[] Offset(Point3d directionPoint, Vector3d normal, double distance, double tolerance, double angleTolerance, bool loose, CurveOffsetCornerStyle cornerStyle, CurveOffsetEndStyle endStyle)
        {
            // angleTolerance and loose are ignored in this stub, and any end style other than None
            // gives the same straight ends, unlike Rhino, which honours these options.
            var offset = Offset(directionPoint, normal, distance, tolerance, cornerStyle);
            if (offset == null || endStyle == CurveOffsetEndStyle.None) return offset;
            return new Curve[] { new PolylineCurve(Pts.Concat(Enumerable.Reverse(offset[0].Pts)).Concat(new[] { Pts[0] })) };
        }
    }

    [Serializable]
    public class PolylineCurve : Curve
    {
        public PolylineCurve() { }
        public PolylineCurve(IEnumerable<Point3d> points) { Pts = new List<Point3d>(points); }
        public int PointCount => Pts.Count;
        public Point3d Point(int index) => Pts[index];
    }

    [Serializable]
    public class LineCurve : Curve
    {
        public LineCurve() { Pts = new List<Point3d> { Point3d.Origin, new Point3d(1, 0, 0) }; UseChordLengths(); }
        public LineCurve(Line line) { Pts = new List<Point3d> { line.From, line.To }; UseChordLengths(); }
        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }
        public LineCurve(Line line, double t0, double t1) : this(line) { Domain = new Interval(t0, t1); }
        public Line Line
        {
            get => new Line(Pts[0], Pts[Pts.Count - 1]);
            set { Pts = new List<Point3d> { value.From, value.To }; UseChordLengths(); }
        }
    }

    [Serializable]
    public class ArcCurve : Curve
    {
        const int Samples = 64;
        public ArcCurve() { }
        public ArcCurve(Arc arc) { SetArc(arc); }
        public ArcCurve(Circle circle) { SetArc(new Arc(circle, 2 * Math.PI)); }
        void SetArc(Arc arc)
        {
            Shape = arc;
            int n = Math.Max(4, (int)Math.Ceiling(Samples * Math.Abs(arc.Angle) / (2 * Math.PI)));
            Pts = Enumerable.Range(0, n + 1).Select(i => arc.PointAt(arc.AngleDomain.ParameterAt((double)i / n))).ToList();
            Domain = arc.AngleDomain;
        }
        internal static List<Point3d> Sample(Arc arc) => new ArcCurve(arc).Pts;
    }

    /// <summary>A NURBS curve held as its polyline points (degree 1), or as an exact arc or circle.</summary>
    [Serializable]
    public class NurbsCurve : Curve
    {
        internal NurbsCurve(IEnumerable<Point3d> points) { Pts = new List<Point3d>(points); UseChordLengths(); }
        internal NurbsCurve(Arc arc) { Pts = ArcCurve.Sample(arc); Shape = arc; Domain = arc.AngleDomain; }
        internal NurbsCurve(Circle circle) : this(new Arc(circle, 2 * Math.PI)) { }
    }

    /// <summary>A chain of curve segments.</summary>
    [Serializable]
    public class PolyCurve : Curve
    {
        List<Curve> _segments = new List<Curve>();
        public PolyCurve() { }
        public bool AppendSegment(Curve curve)
        {
            if (curve == null) return false;
            var c = curve.DuplicateCurve();
            _segments.Add(c);
            if (Pts.Count > 0 && Pts[Pts.Count - 1].DistanceTo(c.Pts[0]) <= RhinoMath.ZeroTolerance) Pts.AddRange(c.Pts.Skip(1));
            else Pts.AddRange(c.Pts);
            Shape = null;
            return true;
        }
        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            _segments = ((PolyCurve)source)._segments.Select(s => s.DuplicateCurve()).ToList();
        }
        protected override void ApplyTransform(Transform xform)
        {
            base.ApplyTransform(xform);
            foreach (var s in _segments) s.Transform(xform);
        }
    }
}
