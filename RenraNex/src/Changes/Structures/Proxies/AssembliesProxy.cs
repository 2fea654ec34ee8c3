/*
 * Applies one assembly change to every assembly in a structure. The assemblies are copied to a
 * list first, so the change may alter the structure's assembly collection while the loop runs.
 */
using RenraNex.Assemblies;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using System.Linq;

namespace RenraNex.Changes.Structures.Proxies
{
    public class AssembliesProxy : Change<Structure>
    {
        public IChange<IAssembly> AssemblyChange { get; set; }

        public AssembliesProxy(IChange<IAssembly> assemblyChange)
        {
            AssemblyChange = assemblyChange;
        }

        public override void Apply(Structure value)
        {
            foreach (var assembly in value.Assemblies.ToList())
            {
                AssemblyChange.Apply(assembly);
            }
        }
    }
}
