/*
 * Subtracts a set of lines from one main line. Both inputs are converted to STUDIO lines and
 * passed to CreateBooleanDifference. The resulting pieces are converted back to Rhino lines and
 * output as a list, which may hold several segments when cutters split the main line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.Lines
{
    public class LineDifference_Component : STUDIOLicensedComponent
    {
        public LineDifference_Component() : base("Line Difference", "LDiff",
            "DIfference a list of lines from another line", "STUDIO", "Lines") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The main line uses item access and the cutters use list access. Grasshopper
            // therefore runs one solve per main line, and each solve uses the whole cutter list.
            pManager.AddLineParameter("Line", "L", "Line to difference", GH_ParamAccess.item);
            pManager.AddLineParameter("Lines", "DL", "Lines to difference from the main line", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Differenced lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var line = Rhino.Geometry.Line.Unset;
            var lines = new List<Rhino.Geometry.Line>();

            // Get data //
            if (!DA.GetData(0, ref line)) return;
            // If the cutter list cannot be read, the solve returns before any output is set. In
            // that case the main line is not passed through unchanged.
            if (!DA.GetDataList(1, lines)) return;

            // Make boolean difference //
            var differenceLines = STUDIO.Core.Geometry.Line.CreateBooleanDifference(line.ToStudioLine(), lines.Select(l => l.ToStudioLine()));

            // Set data //
            DA.SetDataList(0, differenceLines.Select(l => l.ToRhinoLine()).ToList());
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper uses this Guid to find the component in saved definitions, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("BE5081A9-AA4E-425D-A671-91AAF1795BBD");
    }
}
