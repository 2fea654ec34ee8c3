using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Connections;
using RenraNex.Projects;

namespace RenraNex.Structures.Helpers;

/// <summary>
/// Tries to use these connection types for the structure.
/// </summary>
public static class PreferConnectionTypes
{
    /// <summary>
    /// Tries to use the connection types in the order given as.
    /// Any connections that don't allow for these connection types will use another type as chosen by RenraNex's validation logic.
    /// </summary>
    /// <param name="structure"></param>
    /// <param name="rankedConnectionTypeIds">Connections that are of the supplied connection types or that allow for the supplied connection types.</param>
    public static void Execute(Structure structure, IEnumerable<Guid> rankedConnectionTypeIds, ICondition<Connection> condition)
    {
        // Step 1: Get the valid connection types for the supplied ids
        var connectionTypes = new List<IConnectionType>();
        // The order of the ids is their rank. For each connection, the first type that is valid
        // for it wins.
        foreach (var connectionTypeId in rankedConnectionTypeIds)
        {
            // Check if the project contains a connection type with the supplied id
            if (!RenraNexProject.ActiveProject.ConnectionTypes.TryGet(connectionTypeId, out var resolvedType))
            {
                // Fallback to a type contained within the Type Library
                resolvedType = TypeLibrary.Instance.ConnectionTypes.Get(connectionTypeId);

                // Include any resolved type in the active project for posterity
                RenraNexProject.ActiveProject.AddAsset(resolvedType);
            }

            // Add the valid connection type
            connectionTypes.Add(resolvedType);
        }

        // Step 2: Select all connections in the structure
        var remainingConnections = structure.Connections.Where(condition.Check);

        // Step 3: Set each connections type to the first valid connection type type in the list
        var connectionsWithModifiedTypes = new List<Connection>();
        // Connections for which no listed type is valid keep the type they already have.
        foreach (var connection in remainingConnections.ToList())
        {
            // Grab the first valid type in the list
            var validType = connectionTypes.FirstOrDefault(type => type.IsValidTypeFor(connection));

            // Only if this type is valid
            if (validType != null)
            {
                // Set the connection type
                connection.ConnectionTypeId = validType.Id;

                // Add the connection to list of modified connections
                connectionsWithModifiedTypes.Add(connection);
            }
        }

        // Step 4: Update the structure type id's with all of the type id's being used in the structure
        foreach (var id in connectionsWithModifiedTypes.Select(c => c.ConnectionTypeId))
        {
            // Type ids are added without duplicates, but ids the structure already lists are never
            // removed.
            if (!structure.ConnectionTypeIds.Contains(id))
                structure.ConnectionTypeIds.Add(id);
        }
    }
}
