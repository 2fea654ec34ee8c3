/*
 * Selects the members of a structure that every configured filter accepts, keeping the structure's
 * member order.
 */
using STUDIO.Core.Geometry;
using RenraNex.Structures;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.Filters
{
    public class MemberGetter
    {
        public List<IMemberFilter> Filters { get; set; } = new List<IMemberFilter>();

        public MemberGetter(IEnumerable<IMemberFilter> filters) {
            Filters = filters.ToList();
        }

        public List<Member> GetMembers(Structure structure) {
            return structure.Members.Where(m => SatisfiesConditions(m)).ToList();
        }

        private bool SatisfiesConditions(Member member) {

            // A null filter list, which can be set through the property, lets every member
            // through, as an empty list does.
            if (Filters == null) {
                return true;
            }

            foreach (var filter in Filters) {

                // Stops at the first rejecting filter, so later filters are not evaluated for that
                // member.
                if (!filter.ShouldInclude(member)) {
                    return false;
                }
            }
            return true;
        }

    }
}
