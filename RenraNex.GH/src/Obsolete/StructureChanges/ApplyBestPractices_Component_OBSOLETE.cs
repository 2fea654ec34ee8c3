/*
 * Returns an ApplyBestPractices change configured by one boolean, the assembly prefix flag, which
 * is read from the first input after the inherited ones.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class ApplyBestPractices_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("39AA30EB-3EEC-42CB-B035-2504C9FE3440");

        public ApplyBestPractices_Component_OBSOLETE() : base("Apply Best Practices", "BestP", "Orient and name members according to best practices", "RenraNex", "05_Structures")
        {

        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            // The parameter defaults to false and is optional, so leaving it unconnected turns the
            // prefix off.
            pManager.AddBooleanParameter("Assembly Prefix", "P", "Add assembly name as prefix", GH_ParamAccess.item, false);
            pManager[InOffset + 0].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            bool addAssemblyPrefix = false;

            // The result is not checked; with no data, addAssemblyPrefix keeps its false initial
            // value.
            DA.GetData(InOffset + 0, ref addAssemblyPrefix);

            return new ApplyBestPractices(addAssemblyPrefix);
        }
    }
}
