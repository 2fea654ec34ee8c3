using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Pipeline.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.Regions.Utility
{
	/// <summary>
	/// Sets up the configuration for how to connect members.
	/// </summary>
	public class ConnectionSetup
	{

		// Whether or not connections can be made from on the same face but not on its edges.
		public ICondition<MemberConnectionPair> SameFace { get; set; } = new TrueCondition<MemberConnectionPair>();

		// Whether or not connections can be made from on the same face and on its edges.
		public ICondition<MemberConnectionPair> SameFaceEdges { get; set; } = new TrueCondition<MemberConnectionPair>();

		// Whether or not connections can be made from on the edges but not on the same face it belongs to.
		public ICondition<MemberConnectionPair> OtherEdges { get; set; } = new TrueCondition<MemberConnectionPair>();

		// Whether or not connections can be made from on faces but not on the same face.
		public ICondition<MemberConnectionPair> OtherFaces { get; set; } = new TrueCondition<MemberConnectionPair>();


		/// <summary>
		/// Constructor.
		/// </summary>
		public ConnectionSetup()
		{

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="allowSameFace">Whether or not connections can be made from on the same face but not on its edges.</param>
		/// <param name="allowSameFaceEdges">Whether or not connections can be made from on the same face and on its edges.</param>
		/// <param name="allowOtherEdges">Whether or not connections can be made from on the edges but not on the same face it belongs to.</param>
		/// <param name="allowOtherFaces">Whether or not connections can be made from on faces but not on the same face.</param>
		public ConnectionSetup(bool allowSameFace, bool allowSameFaceEdges, bool allowOtherEdges, bool allowOtherFaces)
		{
			// Each flag becomes a constant condition, so this constructor gives fixed yes or no
			// answers per case rather than per member pair.
			SameFace = allowSameFace ? new TrueCondition<MemberConnectionPair>() : new FalseCondition<MemberConnectionPair>();
			SameFaceEdges = allowSameFaceEdges ? new TrueCondition<MemberConnectionPair>() : new FalseCondition<MemberConnectionPair>();
			OtherEdges = allowOtherEdges ? new TrueCondition<MemberConnectionPair>() : new FalseCondition<MemberConnectionPair>();
			OtherFaces = allowOtherFaces ? new TrueCondition<MemberConnectionPair>() : new FalseCondition<MemberConnectionPair>();
		}


		/// <summary>
		/// Whether or not a member that is being added is able to connect with a particular connection.
		/// </summary>
		/// <param name="rb">The region builder.</param>
		/// <param name="member">The member.</param>
		/// <param name="connection">The connection.</param>
		/// <returns>True if this member is allowed to connect with this connection.</returns>
		public bool ShouldKeepConnection(IRegionBuilder rb, Member member, Connection connection)
		{
			// The member being added.
			bool faceCheckSelf = IsFaceMember(member.Id, rb, out HashSet<Guid> faceIds);
			// The edge result is not needed here, only the edge ids; they decide the member's
			// faces when it has no face host.
			IsEdgeMember(member.Id, rb, out HashSet<Guid> edgeIds);
			// A member with no face host takes the incident faces of its half-edges, so an edge
			// member counts as lying on the face each of its half-edges bounds.
			if (!faceCheckSelf)
				faceIds.UnionWith(edgeIds.Select((eid) => rb.PSub.HalfEdges[eid].IncidentFace.Id));


			// The member that the connection connects to.
			var otherMId = connection.GetOtherMemberId(member.Id);
			// The other member's face set is built the same way, so both sides compare like with
			// like.
			bool otherFaceCheck = IsFaceMember(otherMId, rb, out HashSet<Guid> ofIds);
			bool otherEdgeCheck = IsEdgeMember(otherMId, rb, out HashSet<Guid> oeIds);
			if (!otherFaceCheck)
				ofIds.UnionWith(oeIds.Select((eid) => rb.PSub.HalfEdges[eid].IncidentFace.Id));


			// Check for overlap between faceIds and ofIds.
			var faceCheck = faceIds.Overlaps(ofIds);

			// Edge membership of the other member is tested before face membership, so a member
			// hosted on both an edge and a face is judged by the edge rules.
			if (otherEdgeCheck)
			{
				// Sharing a face means one of the member's faces is also a face of, or bounded by,
				// the other member; if either set is empty the overlap is false.
				if (faceCheck)
					return SameFaceEdges.Check(new MemberConnectionPair(member, connection));
				else
					return OtherEdges.Check(new MemberConnectionPair(member, connection));
			}
			else if (otherFaceCheck)
			{
				// Same face check as for edges, but the other member sits on a face rather than an
				// edge.
				if (faceCheck)
					return SameFace.Check(new MemberConnectionPair(member, connection));
				else
					return OtherFaces.Check(new MemberConnectionPair(member, connection));
			}

			// Reached only when the other member is hosted on neither an edge nor a face; such
			// connections are always kept.
			return true;
		}

		/// <summary>
		/// Whether or not the member is on an edge.
		/// </summary>
		/// <param name="memberId">The member id.</param>
		/// <param name="rb">The region builder.</param>
		/// <param name="edgeIds">The edge ids.</param>
		/// <returns>True if the member is on an edge.</returns>
		private static bool IsEdgeMember(Guid memberId, IRegionBuilder rb, out HashSet<Guid> edgeIds)
		{
			// The set is always created, even when false is returned, so callers can union or
			// overlap it without a null check.
			edgeIds = new HashSet<Guid>();
			// Looks the member up in the reverse direction of the half-edge map to find every
			// half-edge hosting it.
			if (rb.HalfedgeToMemberMap.BackwardKeys.Contains(memberId))
			{
				edgeIds.UnionWith(rb.HalfedgeToMemberMap.GetBackward(memberId));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Whether or not the member is on a face.
		/// </summary>
		/// <param name="memberId">The member id.</param>
		/// <param name="rb">The region builder.</param>
		/// <param name="faceIds">The face ids.</param>
		/// <returns>True if the member is on a face.</returns>
		private static bool IsFaceMember(Guid memberId, IRegionBuilder rb, out HashSet<Guid> faceIds)
		{
			// Always non-null for the same reason as the edge ids; empty when the member has no
			// face host.
			faceIds = new HashSet<Guid>();
			// Reverse lookup in the face map gives every face hosting the member.
			if (rb.FaceToMemberMap.BackwardKeys.Contains(memberId))
			{
				faceIds.UnionWith(rb.FaceToMemberMap.GetBackward(memberId));
				return true;
			}
			return false;
		}
	}
}
