/*
 * Combines several member filters so a member passes only when every one of them accepts it,
 * evaluating them in list order and stopping at the first rejection.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Structures.Nodes;
using RenraNex.Members.Comparers;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.Filters
{
    public class And : IMemberFilter
    {
        public List<IMemberFilter> MemberFilters { get; set; }

        public And(IEnumerable<IMemberFilter> memberFilters) {
            MemberFilters = memberFilters.ToList();
        }

        public bool ShouldInclude(Member member) {

            // An empty filter list accepts every member.
            foreach (var filter in MemberFilters) {
                if (!filter.ShouldInclude(member)) {
                    return false;
                }
            }

            return true;
        }
    }


}
