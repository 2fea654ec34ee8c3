/*
 * Applies a health check to a structure and reports the outcome on three outputs. SolveInstance
 * reads the structure and the check. It stops early, with no outputs set, if either input is
 * missing or if either unwrapped value is null. Otherwise it calls Check once and splits the
 * HealthCheckResult into a pass flag, a message and a list of error locations converted to Rhino
 * points. The check usually comes from a component derived from CheckComponentBase.
 */
#region Usings

using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

// ReSharper disable ArrangeNamespaceBody

#endregion Usings

namespace RenraNexGH.QC
{
    public class RunHealthCheck_Component : STUDIOLicensedComponent
    {
        /// <inheritdoc />
        public RunHealthCheck_Component() : base("Run Health Check", "QC", "Run Health Check on a structure", "RenraNex", "09_QC")
        {
        }

        #region Overrides of DocumentObject

        public override GH_Exposure Exposure => GH_Exposure.primary;

        #endregion Overrides of DocumentObject

        #region Overrides of STUDIOComponent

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

        #region Overrides of Component

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Both wrappers start out assigned because they are passed by ref to GetData.
            GH_Structure _structure = new GH_Structure();
            GH_HealthCheck _healthCheck = new GH_HealthCheck();

            // Both inputs are required, so a missing structure or a missing check ends the solve
            // before any output is set.
            if (!DA.GetData(0, ref _structure))
            {
                return;
            }

            if (!DA.GetData(1, ref _healthCheck))
            {
                return;
            }

            RenraNex.Structures.Structure structure = _structure.Value;
            RenraNex.Utility.QC.Assembly.AssemblyCheck check = _healthCheck.Value;

            // An input can deliver a wrapper that holds no value, so the unwrapped objects are
            // checked on their own.
            if (structure is null)
            {
                return;
            }

            if (check is null)
            {
                return;
            }

            // The whole structure is checked in one call, and the outputs below all come from this
            // single result.
            RenraNex.Utility.QC.HealthCheckResult result = check.Check(structure);

            DA.SetData(0, result.Passed);
            DA.SetData(1, result.Message);
            // Locations is a list output, so each location is converted to a Rhino Point3d, and an
            // empty Locations gives an empty list.
            DA.SetDataList(2, result.Locations.Select(l => l.ToRhinoPoint3d()));
        }

        #endregion Overrides of Component

        #endregion Overrides of STUDIOComponent

        #region Implementation of BaseGrasshopperComponent

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E9605E76-B00E-4AB0-A768-287B4CF7C854");

        #endregion Implementation of BaseGrasshopperComponent
    }
}
