/*
 * Accepts a member only when its MemberTypeId equals the stored Guid, so just one member type
 * passes.
 */
using System;

namespace RenraNex.Members.Filters.MemberFilters
{
    public class IsMemberType : IMemberFilter
    {
        public Guid MemberTypeId { get; set; }

        public IsMemberType(Guid memberTypeId) {
            MemberTypeId = memberTypeId;
        }

        public bool ShouldInclude(Member member) {
            return member.MemberTypeId == MemberTypeId;
        }
    }
}
