using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using STUDIO.Core.Protocols.Replaying;
using RenraNex.Commands.Utilities;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;

namespace RenraNex.Commands.Structures
{
    /// <summary>
    /// A command to remove a connection from a structure.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(RemoveConnection), typeDiscriminator: "RenraNex.Commands.Structures.RemoveConnection")]
    public class RemoveConnection : StructureReplacingCommandBase
    {
        /// <summary>
        /// The id of the connection that will be removed.
        /// </summary>
        public Guid ConnectionId { get; set; }

        /// <summary>
        /// Initializes a new <see cref="RemoveConnection"/> command.
        /// </summary>
        public RemoveConnection(Guid structureId, Guid connectionId) : base(structureId)
        {
            ConnectionId = connectionId;
        }

        /// <summary>
        /// Removes a connection from a structure.
        /// </summary>
        protected override bool ModifyStructure(Structure newStructure)
        {
            // Removes the connection on a fresh structure copy before regeneration rebuilds the
            // connections.
            newStructure.RemoveConnection(ConnectionId, false);
            
            // The command's result is whatever Regenerate reports.
            return newStructure.Regenerate();
        }
    }
}
