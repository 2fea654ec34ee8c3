// Curve utilities: reverse, split, and a polyline offset band.
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Geometry.CurveHelpers
{
    public static class CurveHelpers
    {
        public static ICurve Reverse(ICurve curve) => curve.Reverse();

        // Splits at normalised parameters (sorted; those within tolerance, as a length, of an end
        // or of each other are skipped). A Line gives Lines; any other curve gives Polylines.
        public static List<ICurve> Split(ICurve curve, IEnumerable<double> parameters, double tolerance)
        {
            double length = curve.Length;
            var cuts = new List<double>();
            foreach (var t in parameters.OrderBy(t => t))
            {
                double last = cuts.Count > 0 ? cuts[cuts.Count - 1] : 0;
                if ((t - last) * length > tolerance && (1 - t) * length > tolerance) cuts.Add(t);
            }
            var bounds = new List<double> { 0 };
            bounds.AddRange(cuts);
            bounds.Add(1);

            var result = new List<ICurve>();
            if (curve is Line line)
            {
                for (int i = 0; i + 1 < bounds.Count; i++)
                    result.Add(new Line(line.PointAtParameter(bounds[i]), line.PointAtParameter(bounds[i + 1])));
                return result;
            }

            // Vertices with their length parameters, then each piece takes its ends and the vertices between.
            var segs = curve.Segments;
            var verts = new List<(double t, Point3d p)>();
            double run = 0;
            if (segs.Count > 0) verts.Add((0, segs[0].Start));
            foreach (var s in segs)
            {
                run += s.Length;
                verts.Add((length < Tolerance.ZeroLength ? 0 : run / length, s.End));
            }
            for (int i = 0; i + 1 < bounds.Count; i++)
            {
                double a = bounds[i], b = bounds[i + 1];
                var pts = new List<Triple> { curve.PointAtParameter(a) };
                pts.AddRange(verts.Where(v => v.t > a && v.t < b && (v.t - a) * length > tolerance && (b - v.t) * length > tolerance).Select(v => (Triple)v.p));
                pts.Add(curve.PointAtParameter(b));
                result.Add(new Polyline(pts));
            }
            return result;
        }
    }

    public static class Polyline2dOffset
    {
        // The band between the polyline offset by +distance and by -distance (mitred corners), as a
        // PSub: one face for an open polyline, a ring (outer boundary with one hole) for a closed one.
        public static PSub OffsetToPsub(Polyline2d polyline, double distance)
        {
            var pts = polyline.Points;
            bool closed = pts.Count > 3 && pts[0].Equals(pts[pts.Count - 1]);
            var core = closed ? pts.Take(pts.Count - 1).ToList() : pts.ToList();
            var left = Offset(core, distance, closed);
            var right = Offset(core, -distance, closed);
            if (!closed)
            {
                var ring = left.Concat(Enumerable.Reverse(right)).ToList();
                return PSub.FromPolygons(Oriented(new Polygon(ring), true), new List<Polygon>());
            }
            var a = new Polygon(left); var b = new Polygon(right);
            bool aOuter = Math.Abs(a.SignedArea) >= Math.Abs(b.SignedArea);
            return PSub.FromPolygons(Oriented(aOuter ? a : b, true), new List<Polygon> { Oriented(aOuter ? b : a, true) });
        }

        private static Polygon Oriented(Polygon p, bool ccw) => (p.SignedArea >= 0) == ccw ? p : new Polygon(Enumerable.Reverse(p.Points));

        // Each vertex moves to the meeting point of the neighbouring offset segments (to the left
        // for a positive distance); ends of an open polyline move square to their segment.
        private static List<Point2d> Offset(List<Point2d> pts, double d, bool closed)
        {
            int n = pts.Count;
            var result = new List<Point2d>();
            for (int i = 0; i < n; i++)
            {
                bool hasPrev = closed || i > 0, hasNext = closed || i < n - 1;
                Vector2d nPrev = hasPrev ? (pts[i] - pts[(i - 1 + n) % n]).Normalized().GetNormal().Reverse() : null;
                Vector2d nNext = hasNext ? (pts[(i + 1) % n] - pts[i]).Normalized().GetNormal().Reverse() : null;
                if (nPrev == null) { result.Add(pts[i] + nNext * d); continue; }
                if (nNext == null) { result.Add(pts[i] + nPrev * d); continue; }
                var bis = nPrev + nNext;
                double cos = bis.Length < 1e-9 ? 0 : bis.Normalized().Dot(nNext);
                result.Add(cos < 1e-6 ? pts[i] + nNext * d : pts[i] + bis.Normalized() * (d / cos));
            }
            return result;
        }
    }
}
