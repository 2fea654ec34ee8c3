/*
 * Checks that a member's local normal within its connection does not point against the local
 * normal of any other member joined at that connection.
 */
using STUDIO.Core.Conditions;
using System;
using System.Linq;

namespace RenraNex.Conditions.MemberConnection
{
	[Serializable]
	public class HasSameNormalAsOtherMember : Condition<MemberConnectionPair>
	{
		public override bool Check(MemberConnectionPair value)
		{
			var member = value.Member;
			var connection = value.Connection;
			var memberNormal = connection.GetLocalMemberNormal(member.Id);

			// Except drops this member's id and any repeats; if no other member is present the
			// loop is skipped and the check passes.
			foreach (var otherMemberId in connection.MemberIds.Except(new[] { member.Id }))
			{
				var otherNormal = connection.GetLocalMemberNormal(otherMemberId);

				// A negative dot product means the two normals are more than 90 degrees apart;
				// perpendicular normals, with a dot of 0, still pass.
				if (memberNormal.Dot(otherNormal) < 0)
					return false;
			}

			return true;
		}
	}
}
