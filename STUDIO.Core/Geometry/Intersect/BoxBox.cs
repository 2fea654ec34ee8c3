// Intersection of two boxes.
using STUDIO.Core.Geometry.Intersect.Results;

namespace STUDIO.Core.Geometry.Intersect
{
    public static class BoxBox
    {
        // The corner points of the common volume: each box's edges clipped by the other box
        // (this gives every vertex of the intersection of two convex solids). Empty when apart.
        public static bool Intersect(Box a, Box b, out List<Point3d> points)
        {
            points = new List<Point3d>();
            double tol = Settings.ActiveSettings.AbsoluteTolerance;
            foreach (var (box, other) in new[] { (a, b), (b, a) })
                foreach (var edge in Edges(box))
                    if (CurveBox.IntersectSegment(edge, other, 0, out var h))
                            foreach (var p in h is Curve3dHit.OverlapHit o ? new[] { o.Start, o.End } : new[] { ((Curve3dHit.PointHit)h).Point })
                                if (!points.Any(q => q.DistanceTo(p) <= tol)) points.Add(p);
            return points.Count > 0;
        }

        private static IEnumerable<Line> Edges(Box box)
        {
            var c = box.CornerPoints;
            for (int i = 0; i < 4; i++)
            {
                yield return new Line(c[i], c[(i + 1) % 4]);
                yield return new Line(c[4 + i], c[4 + (i + 1) % 4]);
                yield return new Line(c[i], c[4 + i]);
            }
        }
    }
}
