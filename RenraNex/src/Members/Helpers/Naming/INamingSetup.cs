/*
 * Names and sorts a member list and returns the result, and it also exposes a condition on
 * members.
 */
using STUDIO.Core.Conditions;
using System.Collections.Generic;

namespace RenraNex.Members.Helpers.Naming
{
    public interface INamingSetup
    {
        ICondition<Member> Condition { get; }
        List<Member> ApplyNamesAndSort(List<Member> members);
    }
}
