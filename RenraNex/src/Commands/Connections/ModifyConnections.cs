/*
 * Structure-replacing command that swaps edited connections into a structure and regenerates it.
 * ModifyStructure, called with the new structure the base class supplies, first makes sure each
 * connection's type is known to the project and listed by the structure. It then replaces the
 * connections and returns the result of Regenerate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Commands.Utilities;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Connections;

namespace RenraNex.Commands.Connections
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyConnections), "RenraNex.Commands.Connections.ModifyConnections")]
    public class ModifyConnections : StructureReplacingCommandBase
    {
        public List<Connection> ModifiedConnections { get; set; }

        public ModifyConnections(Guid structureId, List<Connection> modifiedConnections) : base(structureId)
        {
            ModifiedConnections = modifiedConnections;
        }

        protected override bool ModifyStructure(Structure newStructure)
        {
            foreach (var connection in ModifiedConnections)
            {
                // A type missing from the project is taken from TypeLibrary.Instance and added to
                // the project as an asset.
                if (!RenraNexProject.ActiveProject.ConnectionTypes.TryGet(connection.ConnectionTypeId, out var connectionType))
                {
                    connectionType = TypeLibrary.Instance.ConnectionTypes.Get(connection.ConnectionTypeId);
                    RenraNexProject.ActiveProject.AddAsset(connectionType);
                }

                // The check keeps each type id listed once, even when several connections share a
                // type.
                if (!newStructure.ConnectionTypeIds.Contains(connection.ConnectionTypeId))
                    newStructure.ConnectionTypeIds.Add(connection.ConnectionTypeId);
            }

            // Connections whose Id is not already in the structure are dropped; for the rest,
            // duplicates are passed rather than the instances in ModifiedConnections.
            Changes.Structures.ReplaceConnections.Execute(newStructure, ModifiedConnections.Where(c => newStructure.Connections.Contains(c.Id)).Select(c => c.Duplicate()));
            return newStructure.Regenerate();
        }
    }
}
