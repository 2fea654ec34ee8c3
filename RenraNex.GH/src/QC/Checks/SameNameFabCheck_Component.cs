/*
 * Builds a check that every group of same-named members is fabrication equivalent within a
 * tolerance, with a flag for assembly direction, and outputs it as a health check. Like the
 * rollers component it derives directly from the licensed component and handles its own inputs and
 * output.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Utility.QC.Assembly;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.QC.Checks
{
    public class SameNameFabCheck_Component : STUDIOLicensedComponent
    {
        public SameNameFabCheck_Component() : base("Same Name Fab Check", "NameFab", "Checks that every set of members with the same name are fabrication equivalent", "RenraNex", "09_QC") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both inputs carry defaults (tolerance 0.001, flag true), so unwired inputs still
            // yield a check.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, 0.001);
            pManager.AddBooleanParameter("Consider Assembly direction", "A", "Consider Assembly direction", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double tolerance = 0.001;
            // The "Consider Assembly direction" input is stored here and passed as the
            // constructor's second argument.
            bool considerSignificantRotation = true;
            // A failed read of either input ends the solve with the output left unset.
            if(!DA.GetData(0, ref tolerance))
            {
                return;
            }
            if (!DA.GetData(1, ref considerSignificantRotation))
            {
                return;
            }

            // Argument order is tolerance then flag; the check is only configured here and is
            // evaluated downstream.
            SameNameFabCheck hc = new SameNameFabCheck(tolerance, considerSignificantRotation);
            DA.SetData(0, new GH_HealthCheck(hc));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("7E62885B-CAB5-4004-8974-84D2F50E4E11");
    }
}
