/*
 * Moves members into a structure and, when asked, builds their connections. Each member is first
 * switched into the structure, and connections to the existing members are generated along the
 * way. Connections among the incoming members are then added, and everything is registered through
 * AddConnections.Execute.
 */
using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using System.Collections.Generic;

namespace RenraNex.Changes.Structures
{
    /// <summary>
    /// Adds members to a <see cref="Structure"/>, optionally generating their connections.
    /// </summary>
    public class AddMembers : Change<Structure>
    {
        public IEnumerable<Member> Members { get; set; }
        public bool CreateConnections { get; set; } = true;

        public AddMembers(IEnumerable<Member> members)
        {
            Members = members;
        }

        public override void Apply(Structure value)
        {
            Execute(value, Members, CreateConnections);
        }

        public static void Execute(Structure structure, IEnumerable<Member> members, bool createConnections = true)
        {
            ConnectionGenerator connGenerator = new(structure.ConnectionTypes, structure.MemberTypes);

            List<Connection> newConnections = new();
            // Taken once before the loop, which is why connections among the incoming members are
            // generated separately below.
            var structureMembersSnapshot = structure.GetMembers(); // Cache existing members for performance
            foreach (Member member in members)
            {
                member.SwitchContext(structure);
                if (createConnections)
                {
                    newConnections.AddRange(connGenerator.GenerateConnections(member, structureMembersSnapshot));
                }
            }

            if (createConnections)
            {
                // Add connections within the selection as well
                newConnections.AddRange(connGenerator.GenerateConnections(members));
                // This runs only after every member has been switched in, because
                // AddConnections.Execute throws when a connection names a member the structure
                // cannot find.
                AddConnections.Execute(structure, newConnections);
            }
        }
    }
}
