using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Regions.Utility
{
    public class ConnectionInhibitor
    {
        /// <summary>
        /// Each flag becomes a fixed always-true or always-false condition. The properties can be
        /// replaced afterwards with real conditions.
        /// </summary>
        public ConnectionInhibitor(bool allowSameFace, bool allowSameFaceEdges, bool allowOtherEdges, bool allowOtherFaces)
        {
            SameFace = allowSameFace
                ? new TrueCondition<MemberConnectionPair>()
                : new FalseCondition<MemberConnectionPair>();

            SameFaceEdges = allowSameFaceEdges
                ? new TrueCondition<MemberConnectionPair>()
                : new FalseCondition<MemberConnectionPair>();

            OtherEdges = allowOtherEdges
                ? new TrueCondition<MemberConnectionPair>()
                : new FalseCondition<MemberConnectionPair>();

            OtherFaces = allowOtherFaces
                ? new TrueCondition<MemberConnectionPair>()
                : new FalseCondition<MemberConnectionPair>();
        }

        /// <summary>
        /// A condition checked when the connected member is a face member that shares a face with the member
        /// </summary>
        public ICondition<MemberConnectionPair> SameFace { get; set; }

        /// <summary>
        /// A condition checked when the connected member is an edge member that shares a face with the member
        /// </summary>
        public ICondition<MemberConnectionPair> SameFaceEdges { get; set; }

        /// <summary>
        /// A condition checked when the connected member is an edge member that does not share a face with the member
        /// </summary>
        public ICondition<MemberConnectionPair> OtherEdges { get; set; }

        /// <summary>
        /// A condition checked when the connected member is a face member that does not share a face with the member
        /// </summary>
        public ICondition<MemberConnectionPair> OtherFaces { get; set; }

        /// <summary>
        /// Inhibits strange connections from along edges, such as connecting a member along an edge of another member when that edge happens
        /// to run lengthwise across the other member (like the edge of a split-column section)
        /// </summary>
        public bool ShouldKeepConnection(Region region, Member member, Connection connection)
        {
            // See if the current member is a face member (and get its associated halfedge IDs if so)
            var memberIsFace = IsFaceMember(member.Id, region, out var memberFaceIds);
            // Edge ids are needed even for face members. For a non-face member they are the only
            // source of its faces.
            IsEdgeMember(member.Id, region, out var memberEdgeIds);

            // If the member is not a face, load its faces from the edges
            if (!memberIsFace)
            {
                // An edge-based member takes the incident faces of its halfedges. A member that is
                // neither face- nor edge-based keeps an empty set, so it never shares a face.
                memberFaceIds.UnionWith(memberEdgeIds.Select(eid => region.Extents.HalfEdges[eid].IncidentFace.Id));
            }

            // Get the ID
            var otherMemberId = connection.GetOtherMemberId(member.Id);

            // See if the connected member is a face member (and get its associated halfedge IDs if so)
            var otherIsFace = IsFaceMember(otherMemberId, region, out var otherFaceIds);
            // A member found in both maps is judged as an edge member, because the edge branch is
            // checked first and returns.
            var otherIsEdge = IsEdgeMember(otherMemberId, region, out var otherEdgeIds);

            // If the connected member is not a face, load its faces from the edges
            if (!otherIsFace)
            {
                // Face ids come from the same incident-face rule as for the member, so the two
                // sets are comparable for Overlaps.
                otherFaceIds.UnionWith(otherEdgeIds.Select(eid => region.Extents.HalfEdges[eid].IncidentFace.Id));
            }

            // Determine if the members share a face
            bool sameFaces = memberFaceIds.Overlaps(otherFaceIds);

            // If the connected member is edge-based, check whether it shares a face with the member
            if (otherIsEdge)
            {
                // The pair passed to the condition is always built from the member being judged,
                // never from the connected member.
                if (sameFaces) return SameFaceEdges.Check(new(member, connection));
                return OtherEdges.Check(new(member, connection));
            }
            // If the connected member is face-based, check whether it shares a face with the member
            if (otherIsFace)
            {
                if (sameFaces) return SameFace.Check(new(member, connection));
                return OtherFaces.Check(new(member, connection));
            }
            // Otherwise the connection is kept, unless subsequent conditions say otherwise.
            return true;
        }

        #region Helpers


        /// <summary>
        /// Determines if a given <see cref="Member"/> is an edge member or not
        /// </summary>
        /// <param name="memberId">The unique identifier for a <see cref="Member"/></param>
        /// <param name="region">The <see cref="Region"/> in which the <see cref="Member"/> resides</param>
        private static bool IsEdgeMember(Guid memberId, Region region, out HashSet<Guid> edgeIds)
        {
            // Always assigned, even when false is returned, so callers can union into it without a
            // null check.
            edgeIds = [];
            // If the BACKWARD keys of the HalfedgeToMemberMap contain the key, it's an edge member
            if (region.HalfedgeToMemberMap.BackwardKeys.Contains(memberId))
            {
                edgeIds.UnionWith(region.HalfedgeToMemberMap.GetBackward(memberId));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines if a given <see cref="Member"/> is a face member or not
        /// </summary>
        /// <param name="memberId">The unique identifier for a <see cref="Member"/></param>
        /// <param name="region">The <see cref="Region"/> in which the <see cref="Member"/> resides</param>
        private static bool IsFaceMember(Guid memberId, Region region, out HashSet<Guid> faceIds)
        {
            // Always assigned, so a non-face member still gets an empty set that
            // ShouldKeepConnection can fill from edges.
            faceIds = [];
            // If the BACKWARD keys of the FaceToMemberMap contain the key, it's a face member
            if (region.FaceToMemberMap.BackwardKeys.Contains(memberId))
            {
                faceIds.UnionWith(region.FaceToMemberMap.GetBackward(memberId));
                return true;
            }
            return false;
        }
        #endregion
    }
}
