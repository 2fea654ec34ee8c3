/*
 * Turns one number into a SetOverlap axis adjuster. The adjuster is output in the same wrapper
 * type that Create Extendable Detail Setup reads on its optional Axis Adjuster input. It mirrors
 * the Set Length component, differing only in the adjuster class built.
 */
using System;
using Grasshopper.Kernel;
using System.Drawing;
using STUDIO.GH.Components;

using RenraNex.GH.Core.Params;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;

namespace RenraNex.GH.Structures.Extenda
{
    public class SetOverlapExtendableAxisAdjuster_Component : STUDIOLicensedComponent
    {
        public SetOverlapExtendableAxisAdjuster_Component()
          : base("Set Overlap Extendable Axis Adjuster", "SetOverlap",
              "Create a stud extendable axis adjuster that sets the overlap to a specific length",
              "RenraNex", "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Single required number with no declared range.
            pManager.AddNumberParameter("Overlap", "O", "Desired overlap amount", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new StudExtendableAxisAdjuster_Param(), "Axis Adjuster", "AA", "Axis Adjuster", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var overlap = 0.0;
            // With no input the solve ends silently and the output stays empty.
            if (!DA.GetData(0, ref overlap)) return;

            // The overlap goes to SetOverlap unchecked, so zero or negative values are passed on
            // as given.
            var axisAdjuster = new SetOverlap(overlap);
            // Wrapping in GH_StudExtendableAxisAdjuster is what lets the value flow into a
            // StudExtendableAxisAdjuster_Param input.
            DA.SetData(0, new GH_StudExtendableAxisAdjuster(axisAdjuster));
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Core.Resources.RenraNexGHResources.RenraNex_Red;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("b0a19b86-de22-49d8-90df-49ea569db59e"); }
        }
    }
}
