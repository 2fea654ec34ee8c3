/*
 * Removes connections from a structure and unlinks them from their members. Apply selects
 * connections by an optional condition, and a null condition selects all of them. Four Execute
 * overloads take one connection, one id or a collection of either. Every overload ends in the
 * single-connection version.
 */
using RenraNex.Connections;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Structures
{
    public class RemoveConnections : Change<Structure>
    {
        public ICondition<Connection> Condition { get; set; }

        public RemoveConnections(ICondition<Connection> condition = null)
        {
            Condition = condition;
        }

        public override void Apply(Structure structure)
        {
            // The filter is lazy, and the collection overload copies it to a list before anything
            // is removed.
            var filteredConnections = Condition is null ? structure.Connections : structure.Connections.Where(Condition.Check);
            Execute(structure, filteredConnections);
        }

        /// <summary>
        /// A null connection does nothing. Member ids that are not in the structure are skipped, so
        /// a connection whose member is already gone can still be removed. Each remaining member
        /// loses the connection id before the structure loses the connection.
        /// </summary>
        public static void Execute(Structure structure, Connection connection)
        {
            if (connection is null) return;

            // Remove the connection from the member's connection list
            foreach (Guid memberId in connection.MemberIds)
            {
                if (structure.Members.TryGet(memberId, out var member))
                {
                    member?.ConnectionIds.Remove(connection.Id);
                }
            }

            // Remove the connection from the structure
            structure.Connections.Remove(connection.Id);
        }

        /// <summary>
        /// Unlike the Connection overload, an unknown id throws InvalidOperationException and does
        /// not silently skip.
        /// </summary>
        public static void Execute(Structure structure, Guid connectionId)
        {
            if (!structure.Connections.TryGet(connectionId, out var connection))
            {
                throw new InvalidOperationException("Connection does not exist in structure.");
            }

            Execute(structure, connection);
        }

        /// <summary>
        /// The list copy matters when the input is a view over structure.Connections, which shrinks
        /// during the loop.
        /// </summary>
        public static void Execute(Structure structure, IEnumerable<Connection> connections)
        {
            foreach (var connection in connections.ToList())
            {
                Execute(structure, connection);
            }
        }

        /// <summary>
        /// Any unknown id throws partway through, and connections already removed by then stay
        /// removed.
        /// </summary>
        public static void Execute(Structure structure, IEnumerable<Guid> connectionIds)
        {
            foreach (Guid connectionId in connectionIds.ToList())
            {
                Execute(structure, connectionId);
            }
        }
    }
}
