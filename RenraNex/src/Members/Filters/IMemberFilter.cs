/*
 * Contract for member predicates, used by And, Not and MemberGetter.
 */
namespace RenraNex.Members.Filters
{
    public interface IMemberFilter
    {
        bool ShouldInclude(Member member);
    }
}
