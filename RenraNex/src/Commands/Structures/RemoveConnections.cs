/*
 * Removes a set of connections by id from one structure and regenerates it. The change happens on
 * the structure passed to ModifyStructure, and the result of the regeneration is returned.
 */
using RenraNex.Changes.Structures;
using RenraNex.Commands.Utilities;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Structures
{
    [Serializable]
    [JsonDerivedType(typeof(RemoveConnections), "RenraNex.Commands.Structures.RemoveConnections")]
    public class RemoveConnections : StructureReplacingCommandBase
    {
        public System.Collections.Generic.List<Guid> ConnectionIds { get; set; }

        public RemoveConnections(Guid structureId, System.Collections.Generic.List<Guid> connectionIds)
            : base(structureId)
        {
            ConnectionIds = connectionIds;
        }

        protected override bool ModifyStructure(Structure newStructure)
        {
            // The fully qualified name selects the change routine in RenraNex.Changes.Structures,
            // because this command class has the same name.
            RenraNex.Changes.Structures.RemoveConnections.Execute(newStructure, ConnectionIds);
            // The result of Regenerate becomes the result of ModifyStructure.
            return newStructure.Regenerate();
        }
    }
}
