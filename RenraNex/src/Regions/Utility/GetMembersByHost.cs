using STUDIO.Core.Conditions;
using RenraNex.Members;
using System.Linq;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNex.Regions.Utility
{
    public static class GetMembersByHost
    {
        /// <summary>
        /// Gets all the members on faces that match the condition.
        /// </summary>
        /// <param name="region">The region.</param>
        /// <param name="condition">The condition to use.</param>
        /// <param name="includeEdgeMembers">Whether or not to include members on the edges of the matching faces.</param>
        /// <returns>All the members on faces that match the condition.</returns>
        public static List<Member> GetFaceMembers(Region region, ICondition<Face2d> condition, bool includeEdgeMembers)
        {
            var result = new List<Member>();

            // Faces are filtered by the condition first; members of faces that fail it are never
            // collected, even through shared edges.
            foreach (var face in region.Extents.Faces.Where(condition.Check))
            {
                result.AddRange(region.GetMembersOnFace(face));

                if (includeEdgeMembers)
                {
                    // The outer ring is added after the inner rings; OfType drops any ring that is
                    // not a half-edge cycle, including a null outer ring.
                    foreach (var halfEdge in face.InnerRings.Concat(new[] { face.OuterRing }).OfType<HalfEdgeCycle<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>().SelectMany((r) => r))
                    {
                        result.AddRange(region.GetMembersOnEdge(halfEdge));
                    }
                }
            }
            // A member can sit on several matching faces or on a face and its edges, so duplicates
            // are removed; first-seen order is kept.
            return result.Distinct().ToList();
        }

        /// <summary>
        /// Gets all the members on edges that match the condition.
        /// </summary>
        /// <param name="region">The region.</param>
        /// <param name="condition">The condition to use.</param>
        /// <returns>All the members on edges that match the condition.</returns>
        public static List<Member> GetEdgeMembers(Region region, ICondition<HalfEdge2d> condition)
        {
            // A member spanning several matching half-edges, such as both twins of an edge, is
            // returned once.
            return region.Extents.HalfEdges.Where(condition.Check).SelectMany((e) => region.GetMembersOnEdge(e)).Distinct().ToList();
        }
    }
}
