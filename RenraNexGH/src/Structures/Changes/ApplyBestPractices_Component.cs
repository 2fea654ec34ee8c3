/*
 * Returns a structure change that applies ApplyBestPractices to a structure. A single optional
 * boolean controls whether assembly names are added as prefixes.
 */
using Eto.Forms;
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Changes
{
    public class ApplyBestPractices_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("39AA30EB-3EEC-42CB-B035-2504C9FE3440");
        public ApplyBestPractices_Component() : base("Apply Best Practices", "BestP", "Orient and name members according to best practices", "RenraNex", "05_Structures") { }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // The input is optional and defaults to false, so leaving it unconnected gives no
            // prefix.
            pManager.AddBooleanParameter("Assembly Prefix", "P", "Add assembly name as prefix", GH_ParamAccess.item, false);
            pManager[InOffset].Optional = true;
        }

        protected override IChange<RenraNex.Structures.Structure>? GetChange(IGH_DataAccess DA)
        {
            bool addAssemblyNames = false;

            // The return value is ignored, so a missing input keeps the false set above.
            DA.GetData(InOffset, ref addAssemblyNames);

            // A change is always returned; there is no input that makes this component produce
            // nothing.
            return new ApplyBestPractices(addAssemblyNames);
        }
    }
}
