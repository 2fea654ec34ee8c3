/*
 * Grasshopper component that produces a health check for members sharing a name, configured by a
 * tolerance and an assembly-direction flag. SolveInstance reads both inputs, builds a
 * SameNameFabCheck from them and emits it wrapped in GH_HealthCheck; the checking itself is left
 * to whatever runs that object later.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Utility.QC.Assembly;
using RenraNex.GH.Core.Params;

namespace RenraNexGH.QC.Checks
{
    public class SameNameFabCheck_Component : STUDIOLicensedComponent
    {
        public SameNameFabCheck_Component()
        : base("Same Name Fab Check", "NameFab", 
                "Checks that every set of members with the same name are fabrication equivalent", 
                "RenraNex", "09_QC")
        { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both inputs carry defaults (tolerance 0.001, direction true), so the component still
            // yields a check when nothing is wired.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH_ParamAccess.item, 0.001);
            pManager.AddBooleanParameter("Consider Assembly direction", "A", "Consider Assembly direction", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.item);
        }
        /// <summary>
        /// The local initial values mirror the registered defaults, but they are overwritten by
        /// GetData; if either read fails the solve returns with no output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double tol = 0.001;
            bool considerAssemblyDirection = true;
            if (!DA.GetData(0, ref tol)) { return; }
            if (!DA.GetData(1, ref considerAssemblyDirection)) { return; }
            // Tolerance comes first and the direction flag second, matching the SameNameFabCheck
            // constructor.
            var check = new SameNameFabCheck(tol, considerAssemblyDirection);
            DA.SetData(0, new GH_HealthCheck(check));
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Keep this GUID fixed so saved definitions still find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("7E62885B-CAB5-4004-8974-84D2F50E4E11");
    }
}
