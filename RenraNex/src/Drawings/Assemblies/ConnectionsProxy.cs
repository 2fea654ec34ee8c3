using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using RenraNex.Assemblies;
using STUDIO.Core.Drawings.Generators;
using RenraNex.Connections;

namespace RenraNex.Drawings.Assemblies
{
    /// <summary>
    /// Proxies the connections of an assembly to a drawing generator.
    /// </summary>
    [Serializable]
    public class ConnectionsProxy : MultiProxy<IAssembly, Connection>
    {
        public ConnectionsProxy(IDrawingGenerator<Connection> generator) : base(generator)
        {
        }

        /// <inheritdoc />
        protected override IEnumerable<Connection> GetProxies(IAssembly value)
        {
            // The members that need to be drawn. We'll collect all of the connections that are referenced by the members
            return value.GetMembers().SelectMany(m => m.Connections).Distinct();
        }
    }
}
