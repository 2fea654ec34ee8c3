/*
 * Supplies a structure's assemblies as the proxy items for a wrapped assembly point generator, so
 * that generator can also serve structures.
 */
using STUDIO.Core.Drawings.Generators.Points;
using RenraNex.Assemblies;
using RenraNex.Structures;
using System.Collections.Generic;

namespace RenraNex.Drawings.Points.Structures
{
    public class AssembliesProxy : MultiProxy<Structure, IAssembly>
    {
        public AssembliesProxy(IPointGenerator<IAssembly> generator) : base(generator)
        {
        }

        protected override IEnumerable<IAssembly> GetProxies(Structure value)
        {
            return value.Assemblies;
        }
    }
}
