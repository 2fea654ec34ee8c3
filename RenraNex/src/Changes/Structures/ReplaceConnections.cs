using RenraNex.Connections;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using System;
using System.Collections.Generic;

namespace RenraNex.Changes.Structures
{
    /// <summary>
    /// Swaps stored connections for new objects that have the same ids.
    /// </summary>
    public class ReplaceConnections : Change<Structure>
    {
        public IEnumerable<Connection> Connections { get; set; }

        public ReplaceConnections(IEnumerable<Connection> connections)
        {
            Connections = connections;
        }

        public override void Apply(Structure structure)
            => Execute(structure, Connections);


        // NOTE: this replaces all rather than just one connection - maybe move to proxy?
        // NOTE: this does not update the properties of the existing connections - maybe move to proxy?
        public static void Execute(Structure structure, IEnumerable<Connection> connections)
        {
            foreach (Connection connection in connections)
            {
                // Only existing ids may be replaced, so this change cannot be used to add
                // connections.
                if (!structure.Connections.TryGet(connection.Id, out _))
                {
                    throw new InvalidOperationException("Connection does not exist in structure.");
                }

                // Overwrite the existing connection with the new connection
                structure.Connections.Replace(connection);
                // Switches context after the replacement so the new object is bound to the
                // structure that now holds it.
                connection.SwitchContext(structure);
            }
        }
    }
}
