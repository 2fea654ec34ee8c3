// Intersections of curves with curves and with boxes.
namespace STUDIO.Core.Geometry.Intersect.Results
{
    public static class CurveCurve
    {
        // Where two curves meet within tolerance: a point hit per touching pair of segments, or
        // an overlap for collinear overlapping segments. Arcs and circles go through their fine
        // polylines. True when there is any hit. A tolerance of 0 (or less) is the global tolerance,
        // so a crossing whose closest points differ by rounding is still found.
        public static bool Intersect(ICurve a, ICurve b, double tolerance, out List<Curve3dCurve3dHit> hits)
        {
            if (tolerance <= 0) tolerance = Settings.ActiveSettings.AbsoluteTolerance;
            hits = new List<Curve3dCurve3dHit>();
            double totalA = a.Length, totalB = b.Length;
            double runA = 0;
            foreach (var sa in a.Segments)
            {
                double runB = 0;
                foreach (var sb in b.Segments)
                {
                    double PA(double t) => totalA < Tolerance.ZeroLength ? 0 : (runA + t * sa.Length) / totalA;
                    double PB(double t) => totalB < Tolerance.ZeroLength ? 0 : (runB + t * sb.Length) / totalB;
                    var overlap = sa.Direction.IsParallelTo(sb.Direction, Settings.ActiveSettings.AngularTolerance)
                        ? Line.CreateBooleanIntersection(new[] { sa, sb }) : null;
                    if (overlap != null && sb.DistanceTo(overlap.Start) <= tolerance && overlap.Length > tolerance)
                    {
                        double a0 = sa.ParameterAtPoint(overlap.Start), a1 = sa.ParameterAtPoint(overlap.End);
                        double b0 = sb.ParameterAtPoint(overlap.Start), b1 = sb.ParameterAtPoint(overlap.End);
                        hits.Add(new Curve3dCurve3dHit(
                            new Curve3dHit.OverlapHit(overlap.Start, overlap.End, PA(a0), PA(a1)),
                            new Curve3dHit.OverlapHit(sb.PointAtParameter(b0), sb.PointAtParameter(b1), PB(b0), PB(b1))));
                    }
                    else
                    {
                        Line.SegmentClosestPoints(sa, sb, out var pa, out var pb);
                        if (pa.DistanceTo(pb) <= tolerance && !hits.Any(h => Near(h.A, pa, tolerance)))
                            hits.Add(new Curve3dCurve3dHit(
                                new Curve3dHit.PointHit(pa, PA(sa.ParameterAtPoint(pa))),
                                new Curve3dHit.PointHit(pb, PB(sb.ParameterAtPoint(pb)))));
                    }
                    runB += sb.Length;
                }
                runA += sa.Length;
            }
            return hits.Count > 0;
        }

        private static bool Near(Curve3dHit h, Point3d p, double tol) =>
            h is Curve3dHit.PointHit ph ? ph.Point.DistanceTo(p) <= tol
            : h is Curve3dHit.OverlapHit oh && new Line(oh.Start, oh.End).DistanceTo(p) <= tol;
    }

    public static class CurveBox
    {
        // The part of a segment inside the box (grown by tolerance): an OverlapHit, or a PointHit
        // when it only touches. True when there is a hit.
        public static bool IntersectSegment(Line line, Box box, double tolerance, out Curve3dHit hit)
        {
            hit = null;
            var a = box.BasePlane.GetRelativeCoordinatesOf(line.Start);
            var b = box.BasePlane.GetRelativeCoordinatesOf(line.End);
            double t0 = 0, t1 = 1;
            foreach (var (p, q, d) in new[] { (a.X, b.X, box.X), (a.Y, b.Y, box.Y), (a.Z, b.Z, box.Z) })
            {
                double lo = d.Min - tolerance, hi = d.Max + tolerance, dp = q - p;
                if (Math.Abs(dp) < Tolerance.ZeroLength)
                {
                    if (p < lo || p > hi) return false;
                    continue;
                }
                double ta = (lo - p) / dp, tb = (hi - p) / dp;
                if (ta > tb) (ta, tb) = (tb, ta);
                t0 = Math.Max(t0, ta); t1 = Math.Min(t1, tb);
                if (t0 > t1) return false;
            }
            var s = line.PointAtParameter(t0); var e = line.PointAtParameter(t1);
            hit = s.DistanceTo(e) <= tolerance ? new Curve3dHit.PointHit(s, t0) : new Curve3dHit.OverlapHit(s, e, t0, t1);
            return true;
        }
    }
}
