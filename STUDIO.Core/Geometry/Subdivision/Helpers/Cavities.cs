// Openings of a face: runs of its half-edges that border a bounded void face.
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;

namespace STUDIO.Core.Geometry.Subdivision.Helpers
{
    /// <summary>The half-edges of a face that border one opening (a bounded void face), in ring order.</summary>
    public class PSubCavity : HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>
    {
        public Face2d Face { get; }
        public Face2d Opening { get; }

        public PSubCavity(Face2d face, Face2d opening, IEnumerable<HalfEdge2d> halfEdges) : base(halfEdges)
        {
            Face = face;
            Opening = opening;
        }

        /// <summary>
        /// The concave corners of the face at this opening, each as the pair [incoming, outgoing]
        /// half-edge (the corner is the origin of the second).
        /// </summary>
        public IEnumerable<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>> GetIncidentConcaveEdges() =>
            Face.GetAllHalfEdges()
                .Where(e => (Contains(e) || Contains(e.Next)) && e.IsReflexWithNext())
                .Select(e => new HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>(new[] { e, e.Next }))
                .ToList();
    }

    public static class GetCavities
    {
        /// <summary>One cavity per bounded void face next to the face (holes and notches alike).</summary>
        public static IEnumerable<PSubCavity> Execute(PSub psub, Guid faceId)
        {
            var face = psub.Faces[faceId];
            return face.GetAllHalfEdges()
                .Where(h => h.Twin.IncidentFace.IsVoid && !h.Twin.IncidentFace.IsUnbounded)
                .GroupBy(h => h.Twin.IncidentFace)
                .Select(g => new PSubCavity(face, g.Key, g))
                .ToList();
        }
    }
}
