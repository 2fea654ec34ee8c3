using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Structures
{
    /// <summary>
    /// A class that represents a change that replaces a set of members in a structure with a new set of members.
    /// </summary>
    public class ReplaceMembers : Change<Structure>
    {
        /// <summary>
        /// The new members to replace the original members in the structure.
        /// </summary>
        public IEnumerable<Member> Members { get; set; }

        /// <summary>
        /// Creates a new instance of the <see cref="ReplaceMembers"/> class.
        /// </summary>
        /// <param name="members">The new members to replace the original members in the structure.</param>
        public ReplaceMembers(IEnumerable<Member> members)
        {
            // Members are matched to existing ones by Id, and every id must already exist in the
            // structure.
            Members = members;
        }

        /// <summary>
        /// Replaces the members in the structure with the new members.
        /// </summary>
        /// <param name="value">The structure to modify.</param>
        public override void Apply(Structure value)
            => Execute(value, Members);

        // NOTE: We're breaking the problem into to parts - the inner and outer problems
        // - The inner problem is responsible for setting each member's data to what is provided in the argument
        // - The outer problem is responsible for connecting new members and disconnecting old members and is handled in the Execute() function below

        // NOTE: We're assuming that the connection type and member type are valid without doing any type checking, this may not be ideal but it is what it is for now
        // NOTE: Currently we do not update the properties of the connections - it might be worth including a temporary forward factory to allow a user to customize how the new connections should be updated
        // NOTE: Counter argument - it may be counter intuitive that a replace method actually modifies some of the data
        // NOTE: Maybe we should have both methods, one that replaces the connection and one that replaces the connection and updates the properties

        /// <summary>
        /// Replaces the members in the structure with the new members.
        /// </summary>
        /// <param name="structure">The structure to modify.</param>
        /// <param name="newMembers">The new members to replace the original members in the structure.</param>
        public static void Execute(Structure structure, IEnumerable<Member> newMembers)
        {
            // Collect the new members into a list - this is done before enumerating the new members to avoid modifying the original list
            newMembers = [.. newMembers];

            // Collect the original members that we are modifying
            List<Member> originalMembers = newMembers.Select(newMember => structure.Members[newMember.Id]).ToList();

            // Retained members are the ones the new members can connect to without being replaced
            // themselves.
            List<Member> retainedMembers = structure.Members.Except(originalMembers).ToList();
            // Connections are captured before the new members clear their ids, and are later used
            // to copy metadata and to remove the old links.
            Dictionary<Guid, List<Connection>> connections = originalMembers.ToDictionary(m => m.Id, m => m.Connections);

            // Clear references to connections and update the context of each new member
            foreach (var newMember in newMembers)
            {
                newMember.Context = structure;
                // Cleared because the old connection ids are removed, and fresh ones are added by
                // AddConnections below.
                newMember.ConnectionIds.Clear();
            }

            // Generate the new connections
            var generator = new ConnectionGenerator(structure.ConnectionTypes, structure.MemberTypes);

            // Visited members are excluded as candidates, so each pair of new members is generated
            // only once. For members A then B, A pairs with B, but B does not pair with A again.
            HashSet<Guid> visitedMemberIds = new HashSet<Guid>();

            List<Connection> newConnections = new List<Connection>();
            foreach (Member newMember in newMembers)
            {
                // Hash the original member's connections by their opposing member ID so we can easily lookup connection metadata from the new member ID
                var oldConnections = connections[newMember.Id].ToDictionary(c => c.MemberIds.First(id => id != newMember.Id), c => c);

                // Generate the new connection with the new member as the reference point (preceding)
                // and all other members not yet visited as reference candidates (proceeding)
                var candidateMembers = retainedMembers.Concat(newMembers).Where(m => m.Id != newMember.Id && !visitedMemberIds.Contains(m.Id));

                // Generated against the retained and new members before any replacement, so the
                // geometry comes from the new members.
                var newConnectionList = generator.GenerateConnections(newMember, candidateMembers);

                // Copy connection properties from original connections
                foreach (var combinedConnection in newConnectionList)
                {
                    // Assumes two-member connections; the opposing member is the id that is not
                    // newMember's.
                    Guid combinedOpposingId = combinedConnection.MemberIds.First(id => id != newMember.Id);

                    if (oldConnections.TryGetValue(combinedOpposingId, out var oldConnection))
                    {
                        // Pairs that were connected before keep their type and priority; new pairs
                        // keep what the generator gave them.
                        combinedConnection.ConnectionTypeId = oldConnection.ConnectionTypeId;
                        combinedConnection.InvertPriority = oldConnection.InvertPriority;
                    }
                }

                // Collected and added at the end, after the old connections are gone and the new
                // members are in place.
                newConnections.AddRange(newConnectionList);

                // Keep track of which members have been visited in this iteration
                visitedMemberIds.Add(newMember.Id);
            }

            // Remove the original connections
            RemoveConnections.Execute(structure, connections.SelectMany(kvp => kvp.Value).Distinct());

            // Replace the original members with the new members
            foreach (var member in newMembers)
            {
                // Old connections are removed before this point, because RemoveConnections updates
                // the connection lists of the members still stored.
                structure.Members.Replace(member);
                member.SwitchContext(structure);
            }

            // Add the newly generated connections
            AddConnections.Execute(structure, newConnections);
        }
    }
}
