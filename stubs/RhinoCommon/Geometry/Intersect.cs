// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
// Intersections of lines, planes and polyline curves (every curve is a polyline here) by plain math.
namespace Rhino.Geometry.Intersect
{

    public class IntersectionEvent
    {
        public bool IsPoint => !IsOverlap;
        public bool IsOverlap { get; internal set; }
        public Point3d PointA { get; internal set; }
        public Point3d PointA2 { get; internal set; }
        public Point3d PointB { get; internal set; }
        public Point3d PointB2 { get; internal set; }
        public double ParameterA { get; internal set; }
        public double ParameterB { get; internal set; }
        public Interval OverlapA { get; internal set; }
        public Interval OverlapB { get; internal set; }
    }

    public class CurveIntersections : IReadOnlyList<IntersectionEvent>, IDisposable
    {
        readonly List<IntersectionEvent> _events;
        internal CurveIntersections(List<IntersectionEvent> events) { _events = events; }
        public int Count => _events.Count;
        public IntersectionEvent this[int index] => _events[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => _events.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Dispose does nothing here, as the events are plain managed objects, while in RhinoCommon
        /// it frees the native intersection data the collection wraps.
        /// </summary>
        public void Dispose() { }
    }

    public static class Intersection
    {
        /// <summary>Closest parameters of two infinite lines; false when they are parallel.</summary>
        public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
        {
            var u = lineA.Direction; var v = lineB.Direction; var w = lineA.From - lineB.From;
            double uu = u * u, uv = u * v, vv = v * v, uw = u * w, vw = v * w, d = uu * vv - uv * uv;
            a = b = 0;
            if (Math.Abs(d) <= 1e-14 * uu * vv || uu == 0 || vv == 0) return false;
            a = (uv * vw - vv * uw) / d;
            b = (uu * vw - uv * uw) / d;
            return true;
        }
        public static bool LineLine(Line lineA, Line lineB, out double a, out double b, double tolerance, bool finiteSegments)
        {
            if (!LineLine(lineA, lineB, out a, out b)) return false;
            if (finiteSegments) { a = RhinoMath.Clamp(a, 0, 1); b = RhinoMath.Clamp(b, 0, 1); }
            if (tolerance > 0 && lineA.PointAt(a).DistanceTo(lineB.PointAt(b)) > tolerance) return false;
            return !finiteSegments || tolerance > 0 || lineA.PointAt(a).DistanceTo(lineB.PointAt(b)) <= 1e-9;
        }

        /// <summary>Crossings between the segments of two polyline curves.</summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            // overlapTolerance is never read here: parallel segments count as overlapping by
            // tolerance, raised to at least 1e-9, whereas RhinoCommon uses overlapTolerance to
            // find overlaps.
            var events = new List<IntersectionEvent>();
            if (curveA == null || curveB == null) return null;
            for (int i = 0; i < curveA.Pts.Count - 1; i++)
                for (int j = 0; j < curveB.Pts.Count - 1; j++)
                {
                    var la = new Line(curveA.Pts[i], curveA.Pts[i + 1]); var lb = new Line(curveB.Pts[j], curveB.Pts[j + 1]);
                    if (!LineLine(la, lb, out var a, out var b))
                    {
                        // Parallel segments: an overlap when they lie on one line.
                        var tol = Math.Max(tolerance, 1e-9);
                        if (la.DistanceTo(lb.From, false) > tol || la.Length == 0) continue;
                        double s0 = la.ClosestParameter(lb.From), s1 = la.ClosestParameter(lb.To);
                        double lo = Math.Max(0, Math.Min(s0, s1)), hi = Math.Min(1, Math.Max(s0, s1));
                        if (hi < lo - tol / la.Length) continue;
                        var pa0 = la.PointAt(lo); var pa1 = la.PointAt(hi);
                        double b0 = lb.ClosestParameter(pa0), b1 = lb.ClosestParameter(pa1);
                        events.Add(new IntersectionEvent
                        {
                            IsOverlap = pa0.DistanceTo(pa1) > tol, PointA = pa0, PointA2 = pa1, PointB = pa0, PointB2 = pa1,
                            ParameterA = curveA.FromIndex(i + lo), ParameterB = curveB.FromIndex(j + b0),
                            OverlapA = new Interval(curveA.FromIndex(i + lo), curveA.FromIndex(i + hi)),
                            OverlapB = new Interval(curveB.FromIndex(j + b0), curveB.FromIndex(j + b1)),
                        });
                        continue;
                    }
                    if (a < -1e-9 || a > 1 + 1e-9 || b < -1e-9 || b > 1 + 1e-9) continue;
                    var pa = la.PointAt(a); var pb = lb.PointAt(b);
                    if (pa.DistanceTo(pb) > Math.Max(tolerance, 1e-9)) continue;
                    if (events.Any(e => e.PointA.DistanceTo(pa) <= Math.Max(tolerance, 1e-9))) continue;
                    events.Add(new IntersectionEvent { PointA = pa, PointA2 = pa, PointB = pb, PointB2 = pb, ParameterA = curveA.FromIndex(i + a), ParameterB = curveB.FromIndex(j + b) });
                }
            return new CurveIntersections(events);
        }

        /// <summary>Points where the polyline curve crosses the plane.</summary>
        public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
        {
            if (curve == null) return null;
            var events = new List<IntersectionEvent>();
            var pts = curve.Pts;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                double d0 = plane.DistanceTo(pts[i]), d1 = plane.DistanceTo(pts[i + 1]);
                if (Math.Abs(d0) <= tolerance && Math.Abs(d1) <= tolerance)
                {
                    events.Add(new IntersectionEvent { IsOverlap = true, PointA = pts[i], PointA2 = pts[i + 1], PointB = pts[i], PointB2 = pts[i + 1], ParameterA = curve.FromIndex(i), OverlapA = new Interval(curve.FromIndex(i), curve.FromIndex(i + 1)) });
                    continue;
                }
                if ((d0 > tolerance && d1 > tolerance) || (d0 < -tolerance && d1 < -tolerance)) continue;
                var t = d0 == d1 ? 0 : d0 / (d0 - d1);
                var p = new Line(pts[i], pts[i + 1]).PointAt(t);
                if (events.Any(e => e.PointA.DistanceTo(p) <= Math.Max(tolerance, 1e-9))) continue;
                events.Add(new IntersectionEvent { PointA = p, PointA2 = p, PointB = p, PointB2 = p, ParameterA = curve.FromIndex(i + t) });
            }
            return new CurveIntersections(events);
        }
    }
}
