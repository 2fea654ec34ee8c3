/*
 * Evaluates one health check against one structure and reports pass or fail, a message and error
 * locations. It consumes the health check produced by the QC check components and is the only
 * place shown where a check's Check method is called. Missing inputs or null wrapped values end
 * the solve with all three outputs unset.
 */
using Grasshopper.Kernel;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Utility.QC;
using STUDIO.GH.Components;
using RenraNex.Structures;
using RenraNex.Utility.QC.Assembly;
using System;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.QC
{
    public class RunHealthCheck_Component : STUDIOLicensedComponent
    {
        public RunHealthCheck_Component() : base("Run Health Check", "QC", "Run Health Check on a structure", "RenraNex", "09_QC") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Result", "T", "Check Result", GH_ParamAccess.item);
            pManager.AddTextParameter("Message", "M", "Check Message", GH_ParamAccess.item);
            pManager.AddPointParameter("Locations", "L", "Error Locations", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();
            GH_HealthCheck healthCheck = new GH_HealthCheck();

            // Both inputs are required; a failed read ends the solve before anything runs.
            if (!DA.GetData(0, ref structure))
            {
                return;
            }

            if (!DA.GetData(1, ref healthCheck))
            {
                return;
            }

            // The wrappers can hold null values even after a successful read, so each Value is
            // tested separately below.
            Structure struc = structure.Value;
            AssemblyCheck check = healthCheck.Value;

            if (struc == null)
            {
                return;
            }

            if (check == null)
            {
                return;
            }

            // Check runs against the whole structure; its result drives all three outputs, so they
            // always describe the same evaluation.
            HealthCheckResult result = check.Check(struc);
            DA.SetData(0, result.Passed);
            DA.SetData(1, result.Message);
            // Each result location is converted to a Rhino Point3d, keeping the order of
            // result.Locations; an empty list yields no points.
            DA.SetDataList(2, result.Locations.Select((l) => l.ToRhinoPoint3d()));
        }

        protected override System.Drawing.Bitmap Icon =>  RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E9605E76-B00E-4AB0-A768-287B4CF7C854");
    }
}
