// Intersections of a ray with the edges of a planar subdivision (or with a collection of lines).
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Geometry.Intersect
{
    /// <summary>A crossing of a ray with an edge: the ray parameter (point = origin + direction * t), the point and the edge.</summary>
    public class RayEdgeHit
    {
        public double Parameter { get; set; }
        public Point2d Point { get; set; }
        /// <summary>One of the two half-edges of the edge hit (null when a plain line was hit).</summary>
        public HalfEdge2d HalfEdge { get; set; }
        public Line2d Line { get; set; }

        /// <summary>Crossing of the ray's full line with segment a-b (collinear segments give none).</summary>
        public static bool Intersect(Ray2d ray, Point2d a, Point2d b, out double t)
        {
            t = 0;
            double dx = ray.Direction.X, dy = ray.Direction.Y, ex = b.X - a.X, ey = b.Y - a.Y;
            double den = dx * ey - dy * ex;
            double ld = Math.Sqrt(dx * dx + dy * dy), le = Math.Sqrt(ex * ex + ey * ey);
            if (le <= Tolerance.ZeroLength || Math.Abs(den) <= Tolerance.ZeroLength * ld * le) return false;
            double fx = a.X - ray.Origin.X, fy = a.Y - ray.Origin.Y;
            t = (fx * ey - fy * ex) / den;
            double u = (fx * dy - fy * dx) / den;
            double tol = Settings.ActiveSettings.AbsoluteTolerance / le;
            return u >= -tol && u <= 1 + tol;
        }

        public static List<RayEdgeHit> FromLines(Ray2d ray, IEnumerable<Line2d> lines)
        {
            var hits = new List<RayEdgeHit>();
            foreach (var l in lines.Where(l => l != null))
                if (Intersect(ray, l.PointA, l.PointB, out var t))
                    hits.Add(new RayEdgeHit { Parameter = t, Point = ray.PointAtParameter(t), Line = l });
            return hits.OrderBy(h => h.Parameter).ToList();
        }
    }

    /// <summary>
    /// Intersects a ray with every edge of a PSub. The hits cover the whole line of the ray
    /// (negative parameters lie behind the origin), sorted by parameter.
    /// </summary>
    public class RayPSubIntersection
    {
        public Ray2d Ray { get; }
        public PSub PSub { get; }
        public List<RayEdgeHit> IntersectionResults { get; }

        public RayPSubIntersection(Ray2d ray, PSub psub)
        {
            Ray = ray;
            PSub = psub;
            var hits = new List<RayEdgeHit>();
            var seen = new HashSet<Guid>();
            foreach (var h in psub.HalfEdges)
            {
                if (seen.Contains(h.Twin.Id)) continue;
                seen.Add(h.Id);
                if (RayEdgeHit.Intersect(ray, h.Origin.Location, h.Destination.Location, out var t))
                    hits.Add(new RayEdgeHit { Parameter = t, Point = ray.PointAtParameter(t), HalfEdge = h, Line = h.ToLine2d() });
            }
            IntersectionResults = hits.OrderBy(x => x.Parameter).ToList();
        }

        /// <summary>The first segment the strategy keeps (null when it keeps none).</summary>
        public Line2d GetIntersectionLine(IRayLineStrategy strategy) =>
            (strategy ?? new SpanOrigin()).GetLines(IntersectionResults, Ray).FirstOrDefault();

        /// <summary>The pieces of the ray's full line that lie inside the face.</summary>
        public IEnumerable<Line2d> GetIntersectionLinesInFace(Guid faceId)
        {
            if (!PSub.TryGetFace(faceId, out var face) || face.IsUnbounded) return new List<Line2d>();
            double tol = RayLineStrategy.ParameterTolerance(Ray);
            var ts = new List<double>();
            foreach (var h in face.GetAllHalfEdges())
                if (RayEdgeHit.Intersect(Ray, h.Origin.Location, h.Destination.Location, out var t)) ts.Add(t);
            ts = RayLineStrategy.DistinctParameters(ts, tol);
            var inside = new List<Domain>();
            for (int i = 0; i + 1 < ts.Count; i++)
                if (SubdivisionBuilder.InFace(face, Ray.PointAtParameter((ts[i] + ts[i + 1]) / 2)))
                    inside.Add(new Domain(ts[i], ts[i + 1]));
            return RayLineStrategy.UnionOf(inside).Select(d => new Line2d(Ray.PointAtParameter(d.Start), Ray.PointAtParameter(d.End))).ToList();
        }

        public IEnumerable<Line2d> GetIntersectionInFace(Guid faceId) => GetIntersectionLinesInFace(faceId);
    }

    /// <summary>Older name of RayPSubIntersection, taking the subdivision through its generic view.</summary>
    public class RayPlanarSubdivisionIntersection : RayPSubIntersection
    {
        public RayPlanarSubdivisionIntersection(Ray2d ray, Dcel<Point2d, Line2d> dcel) : base(ray, (PSub)dcel) { }
    }
}
