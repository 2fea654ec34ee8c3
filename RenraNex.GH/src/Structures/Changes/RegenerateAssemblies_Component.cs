/*
 * Builds a change that regenerates selected assemblies of a structure. It reads a required list of
 * assemblies and wraps it in a RegenerateAssemblies change. When the list cannot be read, the
 * component returns null instead.
 */
using Grasshopper.Kernel;

using RenraNex.Assemblies;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;

using RenraNex.GH.Core.Resources;
using RenraNex.Structures;

using System;
using System.Drawing;

namespace RenraNex.GH.Structures.Changes
{
    public class RegenerateAssemblies_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;


        public override GH_Exposure Exposure => GH_Exposure.hidden;


        public override Guid ComponentGuid => new Guid("e684b35f-a31c-44be-be5a-370b36253ea1");


        public RegenerateAssemblies_Component()
          : base("Regenerate Assemblies", "GenAssemblies",
              "Regenerate the assemblies in a structure",
              "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // The list is required, since it is not marked Optional, and its assemblies are the
            // ones passed to RegenerateAssemblies.
            registry.AddAssembly("Assemblies", "A", "Assemblies to regenerate").AsList();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var assemblies = access.AssemblyList("Assemblies").Get();
            // Any error from reading the list, such as no assemblies supplied, ends the solve with
            // a null change.
            if (access.HasErrors) return null;

            // The assemblies are passed in input order without filtering or deduplication.
            return new RegenerateAssemblies(assemblies);
        }
    }
}
