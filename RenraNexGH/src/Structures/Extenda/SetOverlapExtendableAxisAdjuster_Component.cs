/*
 * Wraps a single overlap amount in a SetOverlap stud extendable axis adjuster and outputs it. It
 * mirrors the set-length component; only the adjuster type and the meaning of the number differ.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Extenda
{
    public class SetOverlapExtendableAxisAdjuster_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public SetOverlapExtendableAxisAdjuster_Component() : base("Set Overlap Extendable Axis Adjuster", "SetOverlap", "Create a stud extendable axis adjuster that sets the overlap to a specific length", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Overlap", "O", "Desired overlap amount", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.StudExtendableAxisAdjuster_Param(), "Axis Adjuster", "AA", "Axis Adjuster", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double overlap = 0;

            // Overlap is required; without it the solve ends and no adjuster is output.
            if (!DA.GetData(0, ref overlap)) return;

            // The overlap value is passed on exactly as read. No range check is done here, so 0 or
            // a negative amount reaches SetOverlap unchanged.
            var adjuster = new RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters.SetOverlap(overlap);

            // The result is wrapped in the same adjuster goo type as the set-length component, so
            // either one can feed the axis adjuster input.
            DA.SetData(0, new RenraNex.GH.Core.Params.GH_StudExtendableAxisAdjuster(adjuster));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("b0a19b86-de22-49d8-90df-49ea569db59e");
    }
}
