/*
 * Builds a structure-level ApplyBestPractices change whose only setting is whether assembly names
 * are added as prefixes. GetChange reads the optional boolean, falling back to false. It returns
 * the change directly with no proxy, because ApplyBestPractices is already returned as an
 * IChange<Structure>.
 */
using System;

using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;

using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;
using RenraNex.Structures;
using RenraNex.Changes.Structures;

using Grasshopper.Kernel;

namespace RenraNex.GH.Structures.Changes
{
    public class ApplyBestPractices_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new Guid("758DEC0B-A547-4CDD-BA24-1279745DE2BB");

        public ApplyBestPractices_Component() : base("Apply Best Practices", "BestP", "Orient and name members according to best practices", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddBoolean("Assembly Prefix", "P", "Add assembly name as prefix")
                .Optional().WithDefault(false);
        }

        /// <summary>
        /// The only input is optional and has a default, so there is no error check before building
        /// the change.
        /// </summary>
        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var addPrefix = access.Boolean("Assembly Prefix").Or(false);

            return new ApplyBestPractices(addPrefix);
        }
    }
}
