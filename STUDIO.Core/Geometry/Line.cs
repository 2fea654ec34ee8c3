// A straight segment from Start to End; parameter 0 at Start, 1 at End.
using System.Text.Json.Serialization;

namespace STUDIO.Core.Geometry
{
    /// <summary>
    /// Start and End are the only state. Segments returns a one-item list holding this same
    /// instance, not a copy, so changing that item changes this line.
    /// </summary>
    public class Line : Curve, ISegmentedCurve
    {
        public Line() { }

        /// <summary>
        /// Coordinates are copied into new Point3d objects rather than keeping the passed Triples.
        /// </summary>
        public Line(Triple start, Triple end)
        {
            _start = new Point3d(start.X, start.Y, start.Z);
            _end = new Point3d(end.X, end.Y, end.Z);
        }

        // From start along a vector (the end is start + direction).
        public Line(Point3d start, Vector3d direction) : this(start, start + direction) { }

        // From start along a direction for a length.
        public Line(Point3d start, Vector3d direction, double length) : this(start, start + direction.Normalized() * length) { }

        /// <summary>
        /// These hide the base Start and End. The GetStart and GetEnd overrides below return the
        /// same fields, so base Curve code sees these values.
        /// </summary>
        public new Point3d Start { get => _start; set => _start = value; }
        public new Point3d End { get => _end; set => _end = value; }
        /// <summary>
        /// Both default to the origin, so a parameterless Line has length 0.
        /// </summary>
        private Point3d _start = Point3d.Origin;
        private Point3d _end = Point3d.Origin;
        protected override Point3d GetStart() => _start;
        protected override Point3d GetEnd() => _end;

        /// <summary>
        /// This is not normalized and its magnitude equals Length. For example, (0,0,0)-&gt;(3,4,0)
        /// gives (3,4,0).
        /// </summary>
        [JsonIgnore] public Vector3d Direction => _end - _start;
        [JsonIgnore] public override double Length => _start.DistanceTo(_end);
        [JsonIgnore] public override List<Line> Segments => new List<Line> { this };
        [JsonIgnore] public List<Point3d> Points => new List<Point3d> { _start, _end };

        public override ICurve Duplicate() => new Line(_start, _end);

        /// <summary>
        /// Swapping the ends means parameter t on the result is the point at 1 - t on this line.
        /// </summary>
        public override ICurve Reverse() => new Line(_end, _start);

        /// <summary>
        /// Mutates the stored points in place, whereas Duplicate, Reverse and Extend return new
        /// lines.
        /// </summary>
        public override void Transform(Transform transform)
        {
            _start.Transform(transform);
            _end.Transform(transform);
        }

        /// <summary>
        /// Plain linear interpolation with no clamping. For (0,0,0)-&gt;(2,0,0), t = 0.5 gives
        /// (1,0,0) and t = 2 gives (4,0,0), past End.
        /// </summary>
        public override Point3d PointAtParameter(double t) =>
            new Point3d(_start.X + (_end.X - _start.X) * t, _start.Y + (_end.Y - _start.Y) * t, _start.Z + (_end.Z - _start.Z) * t);

        // Parameter of the projection of the point on the infinite line (not clamped).
        public override double ParameterAtPoint(Triple point)
        {
            var d = Direction;
            double l2 = d.Dot(d);
            // When the squared length is below ZeroLength, every point maps to Start, which avoids
            // dividing by almost zero.
            if (l2 < Tolerance.ZeroLength) return 0;
            // This is the dot product with the direction divided by the squared length. On
            // (0,0,0)->(2,0,0), point (3,5,0) gives 6 / 4 = 1.5.
            return new Vector3d(point.X - _start.X, point.Y - _start.Y, point.Z - _start.Z).Dot(d) / l2;
        }

        public Vector3d DirectionAtParameter(double parameter) => Direction.Normalized();

        // Closest point on the infinite line, or on the segment when limitToSegment is set.
        public Point3d ClosestPointOnLine(Point3d point) => ClosestPointOnLine(point, false);

        public Point3d ClosestPointOnLine(Point3d point, bool limitToSegment)
        {
            double t = ParameterAtPoint(point);
            // Clamping turns the 1.5 above into 1, which is End.
            if (limitToSegment) t = Math.Max(0, Math.Min(1, t));
            return PointAtParameter(t);
        }

        // Distance between the two finite segments.
        public double DistanceTo(Line other)
        {
            // Measures between the finite segments, not the infinite lines.
            SegmentClosestPoints(this, other, out var a, out var b);
            return a.DistanceTo(b);
        }

        public Point3d ClosestPointTo(Line other)
        {
            // The returned point lies on this segment. The matching point on other is discarded.
            SegmentClosestPoints(this, other, out var a, out _);
            return a;
        }

        // Parallel and on the same infinite line within tolerance (0 = the global tolerance).
        public bool IsColinearWith(Line other, double tolerance = 0)
        {
            if (tolerance <= 0) tolerance = Settings.ActiveSettings.AbsoluteTolerance;
            // Only other's endpoints are tested against this line, so a reversed or shorter line
            // still counts as colinear.
            return ClosestPointOnLine(other.Start).DistanceTo(other.Start) <= tolerance
                && ClosestPointOnLine(other.End).DistanceTo(other.End) <= tolerance;
        }

        public override ICurve Extend(double startLength, double endLength)
        {
            var dir = Direction.Normalized();
            // Negative lengths shorten the line. For (0,0,0)->(10,0,0), Extend(1, 2) gives
            // (-1,0,0)->(12,0,0).
            return new Line(_start - dir * startLength, _end + dir * endLength);
        }

        // Plane-local 2d line.
        public Line2d To2d(Plane plane) => new Line2d(_start.To2d(plane), _end.To2d(plane));

        public override Box GetBoundingBox(Plane plane) => new Box(Points, plane);

        // Booleans of lines along a shared axis: see LineBooleans for the rules.
        public static List<Line> CreateBooleanUnion(IEnumerable<Line> lines, Line guide = null) => LineBooleans.Union(lines, guide);
        public static Line CreateBooleanIntersection(IEnumerable<Line> lines, Line guide = null) => LineBooleans.Intersection(lines, guide);
        public static List<Line> CreateBooleanDifference(Line line, IEnumerable<Line> cutters) => LineBooleans.Difference(line, cutters);

        public override string ToString() => $"Line({_start} -> {_end})";

        // Closest points of two finite segments (clamped solution of the 2x2 system).
        internal static void SegmentClosestPoints(Line s1, Line s2, out Point3d c1, out Point3d c2)
        {
            // This minimises the distance between s1(s) and s2(t) with s and t in [0, 1]. Here a
            // and e are the squared lengths and r is the offset between the two starts.
            var d1 = s1.Direction; var d2 = s2.Direction; var r = s1.Start - s2.Start;
            double a = d1.Dot(d1), e = d2.Dot(d2), f = d2.Dot(r);
            double s, t;
            const double eps = 1e-18;
            // When both segments are points, both results are their starts.
            if (a <= eps && e <= eps) { s = 0; t = 0; }
            else if (a <= eps) { s = 0; t = Clamp(f / e); }
            else
            {
                double c = d1.Dot(r);
                // When only s2 is a point, s is the clamped projection of s2.Start onto s1.
                if (e <= eps) { t = 0; s = Clamp(-c / a); }
                else
                {
                    // denom is 0 for parallel segments. In that case s is fixed at 0 and t is
                    // derived from it.
                    double b = d1.Dot(d2), denom = a * e - b * b;
                    s = denom > eps * a * e ? Clamp((b * f - c * e) / denom) : 0;
                    t = (b * s + f) / e;
                    // If t leaves [0, 1], it is pinned to that end and s is recomputed for it. For
                    // s1 (0,0,0)->(2,0,0) and s2 (1,-1,1)->(1,1,1), s = t = 0.5, which gives
                    // (1,0,0) and (1,0,1).
                    if (t < 0) { t = 0; s = Clamp(-c / a); }
                    else if (t > 1) { t = 1; s = Clamp((b - c) / a); }
                }
            }
            c1 = s1.PointAtParameter(s);
            c2 = s2.PointAtParameter(t);
        }

        private static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;
    }
}
