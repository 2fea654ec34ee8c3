/*
 * Builds a structure change that applies one or more naming-scheme setups to a structure and can
 * optionally reorder its members. The base component calls RegisterChangeInputParams to add inputs
 * starting at InOffset, and calls GetChange to read those inputs back at the same offsets and turn
 * them into a NamingScheme change.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Components.Changes;
using System;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;
using STUDIO.GH;
using RenraNex.GH.Core.Params;
using RenraNex.Members.Helpers.Naming;

namespace RenraNexGH.Structures.Changes
{
    public class ApplyNamingScheme_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("EDFC6697-2B72-41EA-B6E5-5199E6A85494");
        public ApplyNamingScheme_Component() : base("Apply Naming Scheme", "NameScheme", "Apply naming scheme", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // Registered first, at InOffset, so GetChange reads the setups from that index. The
            // list access means every connected setup reaches the scheme in the order it arrives.
            pManager.AddParameter(new NamingSetup_Param(), "Naming Setups", "N", "Naming Scheme Setups", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Apply Ordering", "O", "Whether to reorder the members in the structure according to the naming scheme setups", GH_ParamAccess.item, false);

            // Only the ordering flag is optional. The setup list stays required, so GetChange can
            // use the result of GetDataList to detect that no setups were supplied.
            pManager[InOffset + 1].Optional = true;
        }

        protected override RenraNex.Commands.IChange<RenraNex.Structures.Structure> GetChange(IGH_DataAccess DA)
        {
            var setups = new System.Collections.Generic.List<GH_NamingSetup>();
            bool applyOrdering = false;

            // Returns null when no setups arrive, so no naming change is produced from an empty
            // input.
            if (!DA.GetDataList(InOffset, setups)) return null;
            // The return value is ignored on purpose: if nothing is connected, applyOrdering keeps
            // its false default, which matches the registered default.
            DA.GetData(InOffset + 1, ref applyOrdering);

            // Unwraps each Grasshopper goo to its underlying setup value before handing the
            // sequence to NamingScheme.
            return new NamingScheme(setups.Select(g => g.Value))
            {
                SortMembers = applyOrdering
            };
        }
    }
}
