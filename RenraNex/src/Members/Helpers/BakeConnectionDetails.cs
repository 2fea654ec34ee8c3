/*
 * Turns a member's connection-generated operations into user operations and then removes those
 * connections, so the operations outlive them. The shorter overloads choose the connections,
 * either all of the member's or those passing a condition, and both end in the first overload.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Assemblies;
using RenraNex.Changes.Structures;
using RenraNex.Connections;
using RenraNex.Operations;

namespace RenraNex.Members.Helpers
{
    public static class BakeConnectionDetails
    {
        public static void Execute(Member member, IEnumerable<Connection> connections)
        {
            if (!connections.Any()) return;

            // Deferred query, re-read for each connection; only operations whose Creator matches
            // that connection's Id are re-marked as User.
            var connectionOperations = member.Operations.Where(op => op.OperationSource == OperationSource.Connection);

            foreach (var connection in connections)
            {
                var correspondingConnectionOperations = connectionOperations.Where(op => op.Creator == connection.Id);
                foreach (var op in correspondingConnectionOperations)
                {
                    op.OperationSource = OperationSource.User;
                }

                member.ConnectionIds.Remove(connection.Id);
                
                // The member has already dropped the Id, and here the connection leaves the
                // member's structure.
                RemoveConnections.Execute(member.Structure, connection.Id);
            }
        }

        public static void Execute(Member member, ICondition<Connection> condition)
        {
            Execute(member, member.Connections.Where(condition.Check));
        }

        public static void Execute(Member member)
        {
            Execute(member, member.Connections);
        }
    }
}
