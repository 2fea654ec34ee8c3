using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Structures;

public class AddOrReplaceMembers : Change<Structure>
{
    public IEnumerable<Member> Members { get; set; }
    public bool CreateConnections { get; set; } = true;

    public AddOrReplaceMembers(IEnumerable<Member> members, bool createConnections = true)
    {
        Members = members;
        CreateConnections = createConnections;
    }

    public override void Apply(Structure value)
    {
        // Create a hash set of existing member IDs for faster lookup
        var existingMemberIdHash = value.MemberIds.ToHashSet();

        // Separate the members into those that already exist and those that don't
        var existingMembers = Members.Where(m => existingMemberIdHash.Contains(m.Id)).ToList();
        // Except relies on the members' own equality, so the two lists should not overlap.
        var newMembers = Members.Except(existingMembers).ToList();

        // Replace the existing members
        ReplaceMembers.Execute(value, existingMembers);

        // Add the new members
        AddMembers.Execute(value, newMembers, CreateConnections);
        // Both groups are then placed in assemblies. Replaced members keep the assembly they
        // already had.
        AddMembersToAssemblies.Execute(value, [.. newMembers, .. existingMembers]);
    }
}
