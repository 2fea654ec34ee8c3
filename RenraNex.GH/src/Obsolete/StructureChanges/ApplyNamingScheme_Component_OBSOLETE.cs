/*
 * Produces a NamingScheme change from a list of naming setups and a flag that controls whether
 * members are reordered. GetChange unwraps each GH_NamingSetup to its Value and hands the sequence
 * to NamingScheme, then sets SortMembers from the flag. It returns null when no setup list
 * arrives.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members.Helpers.Naming;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class ApplyNamingScheme_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("EDFC6697-2B72-41EA-B6E5-5199E6A85494");

        public ApplyNamingScheme_Component_OBSOLETE() : base("Apply Naming Scheme", "NameScheme", "Apply naming scheme", "RenraNex", "05_Structures")
        {

        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new NamingSetup_Param(), "Naming Setups", "N", "Naming Scheme Setups", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Apply Ordering", "O", "Whether to reorder the members in the structure according to the naming scheme setups", GH_ParamAccess.item, false);
            // Only the ordering flag is optional, and its false default leaves the member order
            // alone; the setup list is required.
            pManager[InOffset + 1].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            var namingSetups = new List<GH_NamingSetup>();
            var applyOrdering = false;

            // Without setups there is no scheme to build, so null is returned and the ordering
            // input is never read.
            if (!DA.GetDataList(InOffset + 0, namingSetups)) return null;
            DA.GetData(InOffset + 1, ref applyOrdering);

            // The Select projection is deferred, so the GH_NamingSetup values are read only when
            // NamingScheme enumerates the sequence.
            return new NamingScheme(namingSetups.Select(g => g.Value))
            {
                SortMembers = applyOrdering
            };
        }
    }
}
