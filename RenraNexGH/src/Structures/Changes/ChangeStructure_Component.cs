/*
 * Passes a structure-level change straight through as this component's change, with no proxy or
 * conversion. The single input at InOffset is already typed on Structure, so GetChange only
 * unwraps it.
 */
using RenraNex.GH.Core.Components.Changes;
using STUDIO.GH;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel;
using System;
using RenraNex.GH.Core.Params;
using System.Drawing;
using RenraNex.Structures;
using RenraNex.Commands;

namespace RenraNexGH.Structures.Changes
{
    public class ChangeStructure_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("10B1C56C-5979-4D14-9919-ACCC894DE1B0");

        public ChangeStructure_Component() : base("Change Structure", "Change", "Apply a change to a structure", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Change_Param<Structure>(), "Change", "C", "Change", GH_ParamAccess.item);
        }

        protected override RenraNex.Commands.IChange<RenraNex.Structures.Structure> GetChange(IGH_DataAccess DA)
        {
            GH_Change<Structure> change = new GH_Change<Structure>();
            // The result of GetData is not checked here. Instead, the null test on the next line
            // decides whether there is a change to return.
            DA.GetData(InOffset, ref change);
            if (change is null) return null;

            // Returns the wrapped value directly, because a Change_Param<Structure> already
            // carries an IChange<Structure>.
            return change.Value;
        }
    }
}
