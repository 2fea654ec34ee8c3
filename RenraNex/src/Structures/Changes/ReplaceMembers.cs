using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Utility.Operations;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Members;

namespace RenraNex.Structures.Changes;

public class ReplaceMembers : Change<Structure>
{
    public IEnumerable<Member> Members { get; set; }

    public ReplaceMembers(IEnumerable<Member> members)
    {
        Members = members;
    }

    public override void Apply(Structure value)
    {
        Execute(value, Members);
    }
    
    public static void Execute(Structure structure, IEnumerable<Member> newMembers)
    {
        // Took like a day to get precisely correct, believe it or not. This does a proper replacement
        // and proper connection regeneration
        
        // Remove members to eliminate old connections later
        newMembers = newMembers.ToList();
        // Indexing throws if any replacement member's ID is not already in the structure.
        var oldMembers = newMembers.Select(newMember => structure.Members[newMember.Id]).ToList();
        // Members not being replaced, which are still valid partners for new connections.
        var oldMembersExcept = structure.Members.Except(oldMembers).ToList();
        
        // Map old members and their connections
        var oldMemberToConnections = oldMembers.ToDictionary(m => m.Id, m => m.Connections);

        // Update new members and detach them from structure to update outside
        foreach(var member in newMembers)
        {
            // Give new members the structure as context and clear their connection IDs, so the
            // generator starts from scratch without stale links.
            member.Context = structure;
            member.ConnectionIds.Clear();
        }
        
        // Map regenerators
        var generator = new ConnectionGenerator(structure.ConnectionTypes, structure.MemberTypes);
        
        // Regenerate connections for all new members, including unchanged ones
        var visitedMemberIds = new HashSet<Guid>();
        var allGeneratedConnections = new List<Connection>();
        // Visited members are excluded as candidates, so each pair of new members is connected
        // only once.
        foreach (var newMember in newMembers)
        {
            // Map regenerated connections to replacement connections for this member
            var oldConnMap = oldMemberToConnections[newMember.Id]
                .ToDictionary(
                    c => c.MemberIds.First(id => id != newMember.Id),
                    c => c);

            // Get all other members that haven't been processed yet
            var candidateMembers = oldMembersExcept.Concat(newMembers)
                .Where(m => m.Id != newMember.Id && !visitedMemberIds.Contains(m.Id));

            // Generate connections and assign the correct type
            var newConnections = generator.GenerateConnections(newMember, candidateMembers);
            foreach (var newConnection in newConnections)
            {
                // branch new connection to existing connection
                var otherId = newConnection.MemberIds.First(id => id != newMember.Id);
                // Regenerated connections to a former partner inherit its connection type and
                // priority; connections to new partners keep the generated defaults.
                if (!oldConnMap.TryGetValue(otherId, out var oldConn)) continue;
                newConnection.ConnectionTypeId = oldConn.ConnectionTypeId;
                newConnection.InvertPriority = oldConn.InvertPriority;
            }

            // Add them to the processing list
            allGeneratedConnections.AddRange(newConnections);
            // Mark this member as done only after it is generated, so later members skip it as a
            // candidate.
            visitedMemberIds.Add(newMember.Id);
        }

        // Remove all old connections from the structure
        RemoveConnections.Execute(structure, oldMemberToConnections.SelectMany(kvp => kvp.Value).Distinct());

        // Update members in the structure
        foreach (var newMember in newMembers)
        {
            // needs to be added this way because changing the ID would break structure bindings
            structure.Members.Replace(newMember);
            // Rebinds the member to the structure after the replacement is stored.
            newMember.SwitchContext(structure);
        }
        
        // Batch add all new connections back to the structure
        AddConnections.Execute(structure, allGeneratedConnections);
    }
}
