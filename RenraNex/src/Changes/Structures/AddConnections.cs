using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using System;
using System.Collections.Generic;

namespace RenraNex.Changes.Structures
{
    /// <summary>
    /// Add a <see cref="Connection"/> to a <see cref="Structure"/>,
    /// and to the <see cref="Member.ConnectionIds"/> of the member.
    /// </summary>
    public class AddConnections : Change<Structure>
    {
        /// <summary>
        /// The connection to add.
        /// </summary>
        public IEnumerable<Connection> NewConnections { get; set; }

        /// <summary>
        /// Creates the change for the given connections.
        /// </summary>
        /// <param name="newConnections">The connections to add.</param>
        public AddConnections(IEnumerable<Connection> newConnections)
        {
            NewConnections = newConnections;
        }

        public override void Apply(Structure value)
        {
            Execute(value, NewConnections);
        }

        /// <summary>
        /// Every member of a connection must exist before any member is linked to it. A missing
        /// member throws, but earlier connections in the list stay added.
        /// </summary>
        public static void Execute(Structure structure, IEnumerable<Connection> connections)
        {
            foreach (Connection connection in connections)
            {
                // Check if the members in the connection exist in the structure
                List<Member> members = new();
                foreach (var memberId in connection.MemberIds)
                {
                    if (!structure.Members.TryGet(memberId, out var member))
                    {
                        throw new InvalidOperationException("Cannot add connection that involves a member that does not exist in structure.");
                    }
                    members.Add(member);
                }

                // Add the connection to the members' ConnectionIds
                foreach (var member in members)
                {
                    // Ids are added without checking, so adding the same connection again gives
                    // duplicate ids.
                    member.ConnectionIds.Add(connection.Id);
                }

                // Set the parent of the connection to the structure
                connection.SwitchContext(structure);
            }
        }
    }
}
