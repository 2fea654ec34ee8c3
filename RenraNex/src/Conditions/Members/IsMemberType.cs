/*
 * Passes members whose MemberTypeId equals the configured id exactly, so only members tied to that
 * one member type record match.
 */
using STUDIO.Core.Conditions;
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
	[Serializable]
	public class IsMemberType : Condition<Member>
    {
        public Guid MemberTypeId { get; set; }

        public IsMemberType(Guid memberTypeId)
        {
            MemberTypeId = memberTypeId;
        }

        public override bool Check(Member member)
        {
            return member.MemberTypeId == MemberTypeId;
        }
    }
}
