/*
 * Turns one number into a SetLength axis adjuster. The adjuster is output in the same wrapper type
 * that Create Extendable Detail Setup reads on its optional Axis Adjuster input. The component has
 * a single required input and does no processing beyond construction.
 */
using System;

using Grasshopper.Kernel;
using System.Drawing;

using STUDIO.GH.Components;

using RenraNex.GH.Core.Params;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;

namespace RenraNex.GH.Structures.Extenda
{
    public class SetLengthExtendableAxisAdjuster_Component : STUDIOLicensedComponent
    {
        public SetLengthExtendableAxisAdjuster_Component()
          : base("Set Length Extendable Axis Adjuster", "SetLength",
              "Create a stud extendable axis adjuster that sets the rib stud to a specific length",
              "RenraNex", "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Single required number. No range is declared, so any double Grasshopper accepts
            // reaches SolveInstance.
            pManager.AddNumberParameter("Length", "L", "Length of the rib stud", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new StudExtendableAxisAdjuster_Param(), "Axis Adjuster", "AA", "Axis Adjuster", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var length = 0.0;
            // With no input the solve ends silently and the output stays empty.
            if (!DA.GetData(0, ref length)) return;

            // The length goes to SetLength unchecked, so zero or negative values are passed on as
            // given.
            var axisAdjuster = new SetLength(length);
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
            get { return new Guid("4B411B11-4A93-4C6B-83AF-AEF0C9FA3393"); }
        }
    }
}
