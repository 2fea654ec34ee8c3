// Boolean overlay of two planar subdivisions.
namespace STUDIO.Core.Geometry.Subdivision
{
    /// <summary>
    /// Overlays A and B (all edges of both, split at crossings) and keeps as solid the faces whose
    /// area is solid in A and/or B as the operation asks. Edges with void on both sides are removed.
    /// Ids of A are carried over where its components survive.
    /// </summary>
    public class PSubBoolean
    {
        public PSub A { get; }
        public PSub B { get; }

        public PSubBoolean(PSub a, PSub b)
        {
            A = a ?? throw new ArgumentNullException(nameof(a));
            B = b ?? throw new ArgumentNullException(nameof(b));
        }

        public Dcel<Point2d, Line2d> GetUnion() => Compute((a, b) => a || b);
        public Dcel<Point2d, Line2d> GetDifference() => Compute((a, b) => a && !b);
        public Dcel<Point2d, Line2d> GetIntersection() => Compute((a, b) => a && b);

        private PSub Compute(Func<bool, bool, bool> op)
        {
            bool Solid(PSub p, Point2d pt) { var f = SubdivisionBuilder.Locate(p, pt); return f != null && !f.IsVoid; }
            Func<Point2d, bool> isSolid = pt => op(Solid(A, pt), Solid(B, pt));
            var overlay = SubdivisionBuilder.Rebuild(A, Seg.FromPSub(A).Concat(Seg.FromPSub(B)), isSolid, null, out _);
            var kept = new List<Seg>();
            var seen = new HashSet<Guid>();
            foreach (var h in overlay.HalfEdges)
            {
                if (seen.Contains(h.Twin.Id)) continue;
                seen.Add(h.Id);
                if (h.IncidentFace.IsVoid && h.Twin.IncidentFace.IsVoid) continue;
                kept.Add(new Seg(h.Origin.Location, h.Destination.Location));
            }
            return SubdivisionBuilder.Rebuild(A, kept, isSolid, null, out _);
        }
    }
}
