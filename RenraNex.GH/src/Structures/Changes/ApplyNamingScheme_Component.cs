/*
 * Builds a change that applies a naming scheme to a structure's assemblies. GetChange reads the
 * list of naming setups, converting each GH_NamingSetup to an INamingSetup, and builds one
 * NamingScheme from all of them. It then sets whether members are reordered. The scheme is wrapped
 * in AssembliesProxy so that this assembly-level change can be returned as a structure change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;

using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;

using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members.Helpers.Naming;
using RenraNex.Structures;

namespace RenraNex.GH.Structures.Changes
{
    public class ApplyNamingScheme_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("7FB7EBA9-36CC-491D-81A5-5A1B6BA40238");

        public ApplyNamingScheme_Component() : base("Apply Naming Scheme", "NScheme", "Apply naming scheme", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // Registered as a list, so all setups are read together and passed to a single
            // NamingScheme.
            registry.Add<NamingSetup_Param>("Naming Setups", "N", "Naming Scheme Setups")
                .AsList();

            registry.AddBoolean("Apply Ordering", "O", "Whether to reorder the members in the structure according to the naming scheme setups")
                .Optional().WithDefault(false);
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var namingSetups = access.List<GH_NamingSetup, INamingSetup>("Naming Setups").Get();
            var applyOrdering = access.Boolean("Apply Ordering").Or(false);

            if (access.HasErrors)
                return null;

            var scheme = new NamingScheme(namingSetups);
            // SortMembers is set after construction and before wrapping; when the input is unwired
            // it is false.
            scheme.SortMembers = applyOrdering;

            return new AssembliesProxy(scheme);
        }
    }
}
