// A 2d segment split by a PSub face.
using STUDIO.Core.Geometry.Intersect.Line2dIntersection;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Geometry.Intersect
{
    public static class Face2dLine2d
    {
        // Pieces of the segment inside the face (inside its outer ring, outside its holes),
        // outside it, and along its boundary (within tolerance). An unbounded face is the outside
        // of its inner rings.
        public static void Intersect(Line2d line, Face2d face, double tolerance,
            out List<Line2d> inside, out List<Line2d> outside, out List<Line2d> onBoundary)
        {
            var outer = face.IsUnbounded ? null : face.OuterRing.ToPolygon();
            var holes = face.InnerRings.Select(r => r.ToPolygon()).ToList();
            var edges = (outer == null ? Enumerable.Empty<Line2d>() : outer.Edges).Concat(holes.SelectMany(h => h.Edges));
            PolygonLine2d.Classify(line, edges,
                p => (outer == null || PolygonLine2d.Contains(outer, p)) && !holes.Any(h => PolygonLine2d.Contains(h, p)),
                tolerance, out inside, out outside, out onBoundary);
        }
    }
}
