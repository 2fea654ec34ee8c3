/*
 * Lets a structure be drawn with a generator built for assemblies, by supplying the structure's
 * assemblies as the items that generator works on.
 */
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Points;
using RenraNex.Assemblies;
using RenraNex.Structures;
using System.Collections.Generic;

namespace RenraNex.Drawings.Structures
{
    /// <summary>
    /// Passes a structure's assemblies to the assembly drawing generator.
    /// </summary>
    public class AssemblyProxy : MultiProxy<Structure, IAssembly>
    {
        /// <summary>
        /// The generator goes straight to the base class; this type keeps no state of its own.
        /// </summary>
        public AssemblyProxy(IDrawingGenerator<IAssembly> generator) : base(generator)
        {
        }

        protected override IEnumerable<IAssembly> GetProxies(Structure value)
        {
            // The structure's collection is returned as it stands, with no filtering or ordering
            // here.
            return value.Assemblies;
        }
    }
}
