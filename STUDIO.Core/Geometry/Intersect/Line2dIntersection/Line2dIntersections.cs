// 2d line intersections: segment-segment, and a line split by polygons into inside/outside/on-boundary pieces.
namespace STUDIO.Core.Geometry.Intersect.Line2dIntersection
{
    // The result of a segment-segment intersection: a point, or the collinear overlap.
    public class Line2dLine2dResult
    {
        public bool IsPoint { get; set; }
        public Point2d Point { get; set; }
        public Line2d Overlap { get; set; }
        // Parameters on the first segment (for an overlap: of its two ends).
        public double ParameterA { get; set; }
        public double ParameterB { get; set; }
    }

    public static class Line2dLine2dIntersection
    {
        // Null when the segments do not meet within tolerance.
        public static Line2dLine2dResult SegementIntersect(Line2d a, Line2d b, double tolerance)
        {
            if (a.IsColinearWith(b, tolerance) || b.IsColinearWith(a, tolerance))
            {
                double la = a.Length;
                double s0 = a.ParameterAtPoint(b.PointA), s1 = a.ParameterAtPoint(b.PointB);
                double lo = Math.Max(0, Math.Min(s0, s1)), hi = Math.Min(1, Math.Max(s0, s1));
                if ((hi - lo) * la > tolerance)
                    return new Line2dLine2dResult { Overlap = new Line2d(a.PointAtParameter(lo), a.PointAtParameter(hi)), ParameterA = lo, ParameterB = hi };
                if (lo - hi <= (la < Tolerance.ZeroLength ? 0 : tolerance / la))
                {
                    double t = (lo + hi) / 2;
                    return new Line2dLine2dResult { IsPoint = true, Point = a.PointAtParameter(t), ParameterA = t, ParameterB = t };
                }
                return null;
            }
            Line.SegmentClosestPoints(a.To3d(), b.To3d(), out var p, out var q);
            if (p.DistanceTo(q) > tolerance) return null;
            double ta = a.ParameterAtPoint(p.To2d());
            return new Line2dLine2dResult { IsPoint = true, Point = p.To2d(), ParameterA = ta, ParameterB = ta };
        }
    }

    public static class PolygonLine2d
    {
        // Splits the segment where it crosses the polygon boundaries into pieces inside any
        // polygon, outside all polygons, and running along a boundary (within tolerance).
        public static void Intersect(Line2d line, IEnumerable<Polygon> polygons, double tolerance,
            out List<Line2d> inside, out List<Line2d> outside, out List<Line2d> onBoundary)
        {
            var list = polygons.ToList();
            Classify(line, list.SelectMany(p => p.Edges), mid => list.Any(p => Contains(p, mid)), tolerance, out inside, out outside, out onBoundary);
        }

        // The shared splitter: cuts at every edge crossing/overlap end, classifies each piece by
        // its midpoint (boundary first, then isInside) and joins neighbours of the same class.
        internal static void Classify(Line2d line, IEnumerable<Line2d> edges, Func<Point2d, bool> isInside, double tolerance,
            out List<Line2d> inside, out List<Line2d> outside, out List<Line2d> onBoundary)
        {
            inside = new List<Line2d>(); outside = new List<Line2d>(); onBoundary = new List<Line2d>();
            var edgeList = edges.ToList();
            var cuts = new List<double> { 0, 1 };
            foreach (var e in edgeList)
            {
                var r = Line2dLine2dIntersection.SegementIntersect(line, e, tolerance);
                if (r == null) continue;
                cuts.Add(r.ParameterA); cuts.Add(r.ParameterB);
            }
            double len = line.Length;
            double minStep = len < Tolerance.ZeroLength ? 1 : tolerance / len;
            var ts = cuts.Select(t => Math.Max(0, Math.Min(1, t))).OrderBy(t => t).ToList();
            var clean = new List<double>();
            foreach (var t in ts) if (clean.Count == 0 || t - clean[clean.Count - 1] > minStep) clean.Add(t);
            if (clean[clean.Count - 1] < 1) clean[clean.Count - 1] = 1;
            int lastClass = -1;
            List<Line2d> lastList = null;
            for (int i = 0; i + 1 < clean.Count; i++)
            {
                var mid = line.PointAtParameter((clean[i] + clean[i + 1]) / 2);
                int cls = edgeList.Any(e => DistanceToSegment(e, mid) <= tolerance) ? 2 : isInside(mid) ? 0 : 1;
                var target = cls == 0 ? inside : cls == 1 ? outside : onBoundary;
                var a = line.PointAtParameter(clean[i]); var b = line.PointAtParameter(clean[i + 1]);
                if (cls == lastClass && lastList.Count > 0) lastList[lastList.Count - 1].PointB = b;
                else target.Add(new Line2d(a, b));
                lastClass = cls; lastList = target;
            }
        }

        internal static double DistanceToSegment(Line2d e, Point2d p)
        {
            double t = Math.Max(0, Math.Min(1, e.ParameterAtPoint(p)));
            return e.PointAtParameter(t).DistanceTo(p);
        }

        // Even-odd point in polygon.
        internal static bool Contains(Polygon polygon, Point2d p)
        {
            bool c = false;
            var pts = polygon.Points;
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
            {
                if ((pts[i].Y > p.Y) != (pts[j].Y > p.Y) &&
                    p.X < (pts[j].X - pts[i].X) * (p.Y - pts[i].Y) / (pts[j].Y - pts[i].Y) + pts[i].X)
                    c = !c;
            }
            return c;
        }
    }
}
