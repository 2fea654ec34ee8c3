/*
 * Removes members from a structure. The member's connections go first, then its place in its
 * assembly, and the assembly itself is dropped once it has no members left. The member is removed
 * last. A null member is ignored, while an unknown Id throws.
 */
using STUDIO.Core.Conditions;
using RenraNex.Commands;
using RenraNex.Members;

namespace RenraNex.Structures.Changes;

public partial class RemoveMembers : Change<Structure>
{
    public ICondition<Member> Condition { get; set; }

    public RemoveMembers(ICondition<Member> condition = null)
    {
        Condition = condition;
    }

    public static void Execute(Structure structure, Member member)
    {
        if (member == null) return;
        // ToList is needed because RemoveConnections.Execute removes each Id from this same
        // ConnectionIds list during the loop.
        foreach (var connectionId in member.ConnectionIds.ToList())
            RemoveConnections.Execute(structure, connectionId);
        member.Assembly?.MemberIds.Remove(member.Id);
        // If Assembly is null, the comparison is null == 0, which is false, so no assembly is
        // removed.
        if (member.Assembly?.MemberIds.Count == 0)
            structure.Assemblies.Remove(member.Assembly.Id);
        structure.Members.Remove(member.Id);
    }

    public static void Execute(Structure structure, Guid memberId)
    {
        if(!structure.Members.TryGet(memberId, out var member))
            throw new InvalidOperationException("Member does not exist in structure.");
        Execute(structure, member);
    }

    public static void Execute(Structure structure, IEnumerable<Member> members)
    {
        // The input is copied so that structure.Members itself can be passed in while members are
        // being removed.
        foreach (var member in members.ToList()) 
            Execute(structure, member);
    }
    
    public static void Execute(Structure structure, IEnumerable<Guid> memberIds)
    {
        foreach (var memberId in memberIds.ToList())
            Execute(structure, memberId);
    }
}
