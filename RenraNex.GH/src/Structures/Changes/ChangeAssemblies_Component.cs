/*
 * Adapts a single assembly change from the input into a structure change by wrapping it in
 * AssembliesProxy. The input is required; when reading it leaves errors on the access, null is
 * returned instead of a proxy. Apart from this wrapping, the component adds no logic of its own.
 */
using System;
using System.Drawing;

using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Components.Keyed;

using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Assemblies;

using Grasshopper.Kernel;
using STUDIO.GH.Core.Converters;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Structures.Changes
{
    public class ChangeAssemblies_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("499a75cd-405b-4c15-8d92-1b9a7d4cf56c");

        public ChangeAssemblies_Component() : base("Change Assemblies", "AChange", "Apply a change to a structure's assemblies", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddChange<IAssembly>("Change", "C", "Assembly Change");
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var assemblyChange = access.Change<IAssembly>("Change").Get();

            if (access.HasErrors)
                return null;

            // AssembliesProxy takes the IChange<IAssembly> and is returned as the
            // IChange<Structure> that the base component expects.
            return new AssembliesProxy(assemblyChange);
        }
    }
}
