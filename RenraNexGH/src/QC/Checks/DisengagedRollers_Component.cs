/*
 * Grasshopper component that turns five numeric inputs into a roller-engagement health check
 * object. It does not evaluate anything itself: SolveInstance reads every input, hands them all to
 * a DisengagedRollers instance and wraps that in GH_HealthCheck, so the check travels downstream
 * as data for whatever consumes HealthCheck_Param. If any one of the five inputs yields no value,
 * the solve stops and the output stays empty.
 */
using Grasshopper;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Commands;
using RenraNex.Commands.Connections;
using RenraNex.Commands.Members;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud.QC.WebRemovals;
using RenraNex.Structures;
using RenraNex.Utility.QC.Assembly;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using STUDIO.GH.Utility;
using RenraNex.Commands.Framing;
using System;

namespace RenraNexGH.QC.Checks
{
    public class DisengagedRollers_Component : STUDIOLicensedComponent
    {
        public DisengagedRollers_Component()
            : base("Disengaged Rollers", "Rollers",
                  "Check that at least half of rollers are engaged at all times",
                  "RenraNex", "09_QC")
        { }
        /// <summary>
        /// Places the component in the second exposure group of the 09_QC panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        /// <summary>
        /// All five inputs are single items with no defaults, so each must be wired or set for the
        /// component to produce output.
        /// </summary>
        protected override void RegisterInputParams (GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Roller Count", "C", "Number of rollers", GH_ParamAccess.item);
            pManager.AddNumberParameter("Roller Spacing", "S", "Spacing between rollers", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Minimum Rollers", "M", "Minimum number of rollers that must be engaged", GH_ParamAccess.item);
            pManager.AddNumberParameter("Kerf Length", "K", "Kerf length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Waste Length", "W", "Waste length", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams (GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.item);
        }
        /// <summary>
        /// Reads inputs in index order 0 to 4, matching the registration order in
        /// RegisterInputParams; changing one without the other shifts values into the wrong
        /// arguments.
        /// </summary>
        protected override void SolveInstance (IGH_DataAccess DA)
        {
            // These zero initial values are never passed on, because a failed GetData returns
            // before the constructor runs.
            int numberOfRollers = 0;
            double rollerSpacing = 0;
            int minimumRollers = 0;
            double kerfLength = 0;
            double wasteLength = 0;
            // Any missing input ends the solve with no output, rather than building a check from
            // the placeholder zeros.
            if (!DA.GetData(0, ref numberOfRollers)) { return; }
            if (!DA.GetData(1, ref rollerSpacing)) { return; }
            if (!DA.GetData(2, ref minimumRollers)) { return; }
            if (!DA.GetData(3, ref kerfLength)) { return; }
            if (!DA.GetData(4, ref wasteLength)) { return; }

            // Argument order must match the DisengagedRollers constructor: count, spacing,
            // minimum, kerf length, waste length.
            DisengagedRollers check = new DisengagedRollers(numberOfRollers, rollerSpacing, minimumRollers, kerfLength, wasteLength);
            DA.SetData(0, new GH_HealthCheck(check));
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper uses this GUID to reconnect saved definitions to the component, so it must
        /// not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("7FF7AA3B-A6D0-49B1-BE98-5FC3145139B3");
    }
}
