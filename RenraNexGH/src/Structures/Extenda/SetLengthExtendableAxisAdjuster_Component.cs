/*
 * Wraps a single length in a SetLength stud extendable axis adjuster and outputs it. The result
 * can feed the optional axis adjuster input of the extendable detail setup component.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Extenda
{
    public class SetLengthExtendableAxisAdjuster_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public SetLengthExtendableAxisAdjuster_Component() : base("Set Length Extendable Axis Adjuster", "SetLength", "Create a stud extendable axis adjuster that sets the rib stud to a specific length", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Length", "L", "Length of the rib stud", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.StudExtendableAxisAdjuster_Param(), "Axis Adjuster", "AA", "Axis Adjuster", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double length = 0;

            // Length is required; without it the solve ends with no output.
            if (!DA.GetData(0, ref length)) return;

            // The length is passed on exactly as read. This component does not check its sign or
            // range, so 0 or a negative value reaches SetLength unchanged.
            var adjuster = new RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters.SetLength(length);

            // The adjuster is wrapped in its goo type to match the
            // StudExtendableAxisAdjuster_Param output.
            DA.SetData(0, new RenraNex.GH.Core.Params.GH_StudExtendableAxisAdjuster(adjuster));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("4B411B11-4A93-4C6B-83AF-AEF0C9FA3393");
    }
}
