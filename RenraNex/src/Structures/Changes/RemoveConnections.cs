/*
 * Removes connections from a structure. For each member listed on a connection, the connection's
 * Id is first taken out of that member's ConnectionIds, and then the connection is dropped from
 * structure.Connections. The overloads take a connection object, an Id, or a collection of either.
 * The constructor stores an optional Condition, which is null when omitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Connections;
using RenraNex.Commands;
using STUDIO.Core.Reflection;
using RenraNex.Members;


namespace RenraNex.Structures.Changes
{
    public partial class RemoveConnections : Change<Structure>
    {
        public ICondition<Connection> Condition { get; set; }

        public RemoveConnections(ICondition<Connection> condition = null)
        {
            Condition = condition;
        }
        
        public static void Execute(Structure structure, Connection connection)
        {
            // A null connection is ignored silently, unlike an unknown Id in the Guid overload,
            // which throws.
            if (connection == null) return;
            foreach (var ownerId in connection.MemberIds)
            {
                // Member IDs that are not in the structure are skipped, so a connection to a
                // member that has already been removed can still be deleted.
                if (!structure.Members.TryGet(ownerId, out var owner)) continue;
                owner?.ConnectionIds.Remove(connection.Id);
            }
            structure.Connections.Remove(connection.Id);
        }
        
        public static void Execute(Structure structure, Guid connectionId)
        {
            if(!structure.Connections.TryGet(connectionId, out var connection))
                throw new InvalidOperationException("Connection does not exist in structure.");
            Execute(structure, connection);
        }
        
        public static void Execute(Structure structure, IEnumerable<Connection> connections)
        {
            // ToList takes a copy first, so the caller can pass structure.Connections itself
            // without changing it while it is being enumerated.
            foreach (var connection in connections.ToList()) 
                Execute(structure, connection);
        }

        public static void Execute(Structure structure, IEnumerable<Guid> connectionIds)
        {
            // The IDs are handled one at a time, so one unknown ID throws after the earlier IDs
            // have already been removed.
            foreach (var connectionId in connectionIds.ToList())
                Execute(structure, connectionId);
        }
    }
}
