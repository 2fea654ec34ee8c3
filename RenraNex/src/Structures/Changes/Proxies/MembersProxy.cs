/*
 * Lifts a member change up to the structure level by running MemberChange on each member in
 * structure.Members that passes Condition. A null Condition, which the constructor uses when none
 * is given, counts as a pass, so every member is changed.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Commands;
using RenraNex.Members;

namespace RenraNex.Structures.Changes.Proxies;

public class MembersProxy : Change<Structure>
{
    public IChange<Member> MemberChange { get; set; }
    
    public ICondition<Member> Condition { get; set; }

    public MembersProxy(IChange<Member> memberChange, ICondition<Member> condition = null)
    {
        MemberChange = memberChange;
        Condition = condition;
    }

    public override void Apply(Structure structure)
    {
        foreach (var member in structure.Members)
        {
            if(Condition == null || Condition.Check(member))
                MemberChange.Apply(member);
        }
    }
}
