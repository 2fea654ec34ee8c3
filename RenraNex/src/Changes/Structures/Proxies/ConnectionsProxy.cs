/*
 * Applies one connection change to each connection in a structure. It loops over a copied list, so
 * the change can add or remove connections without breaking the loop.
 */
using RenraNex.Connections;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using System.Linq;

namespace RenraNex.Changes.Structures.Proxies
{
    public class ConnectionsProxy : Change<Structure>
    {
        public IChange<Connection> ConnectionChange { get; set; }

        public ConnectionsProxy(IChange<Connection> connectionChange)
        {
            ConnectionChange = connectionChange;
        }

        public override void Apply(Structure value)
        {
            foreach (var connection in value.Connections.ToList())
            {
                ConnectionChange.Apply(connection);
            }
        }
    }
}
