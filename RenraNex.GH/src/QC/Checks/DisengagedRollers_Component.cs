/*
 * Builds a rollers check from five numeric inputs and emits it as a health check for a run
 * component. It derives straight from the licensed component rather than the shared check base, so
 * it registers its own output and does its own solve. All five inputs are required and have no
 * defaults, so any missing value stops the solve with the output unset. Nothing is evaluated here;
 * the check runs later against a structure.
 */
using Grasshopper.Kernel;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using RenraNex.GH.Core;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Utility.QC;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using RenraNex.Members;
using RenraNex.Stud.QC.WebRemovals;
using RenraNex.Structures;
using RenraNex.Utility.QC.Assembly;
using System;

namespace RenraNex.GH.QC.Checks
{
    public class DisengagedRollers_Component : STUDIOLicensedComponent
    {
        public DisengagedRollers_Component() : base("Disengaged Rollers", "Rollers", "Check that at least half of rollers are engaged at all times", "RenraNex", "09_QC") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs have no defaults and are not optional; the order here must match the index
            // used in each GetData below.
            pManager.AddIntegerParameter("Roller Count", "C", "Number of rollers", GH_ParamAccess.item);
            pManager.AddNumberParameter("Roller Spacing", "S", "Spacing between rollers", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Minimum Rollers", "M", "Minimum number of rollers that must be engaged", GH_ParamAccess.item);
            pManager.AddNumberParameter("Kerf Length", "K", "Kerf length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Waste Length", "W", "Waste length", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These zeros are only placeholders; every one is overwritten or the method returns
            // before they are used.
            int rollerCount = 0;
            double rollerSpacing = 0;
            int minRollers = 0;
            double kerfLength = 0;
            double wasteLength = 0;
            // Each read is checked in turn and the first failure returns, so no half-configured
            // check is ever emitted.
            if(!DA.GetData(0, ref rollerCount))
            {
                return;
            }
            if (!DA.GetData(1, ref rollerSpacing))
            {
                return;
            }
            if (!DA.GetData(2, ref minRollers))
            {
                return;
            }
            if (!DA.GetData(3, ref kerfLength))
            {
                return;
            }
            if (!DA.GetData(4, ref wasteLength))
            {
                return;
            }

            // Constructor arguments follow input order: count, spacing, minimum engaged, kerf
            // length, waste length; swapping any breaks the check silently because several share a
            // type.
            DisengagedRollers hc = new DisengagedRollers(rollerCount, rollerSpacing, minRollers, kerfLength, wasteLength);
            DA.SetData(0, new GH_HealthCheck(hc));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper keys saved definitions to this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("7FF7AA3B-A6D0-49B1-BE98-5FC3145139B3");
    }
}
