/*
 * Inverts one inner filter, accepting exactly the members it rejects; wrapping an And yields the
 * members that fail at least one filter.
 */
using STUDIO.Core.Geometry;
using RenraNex.Structures;

namespace RenraNex.Members.Filters
{
    public class Not : IMemberFilter
    {
        public IMemberFilter InnerFilter { get; set; }

        public Not(IMemberFilter innerFilter) {
            InnerFilter = innerFilter;
        }

        public bool ShouldInclude(Member member) {
            return !InnerFilter.ShouldInclude(member);
        }
    }
}
