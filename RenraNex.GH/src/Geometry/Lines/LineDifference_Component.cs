/*
 * Subtracts a list of lines from one main line and outputs the pieces that remain. SolveInstance
 * converts the Rhino lines to STUDIO lines and passes the main line and the subtracting lines to
 * STUDIO's Line.CreateBooleanDifference. It then converts each resulting line back to a Rhino line
 * for a list output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Geometry.Lines
{
    public class LineDifference_Component : STUDIOLicensedComponent
    {
        public LineDifference_Component() : base(
            "Line Difference",
            "LDiff",
            "DIfference a list of lines from another line",
            "STUDIO",
            "Lines")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Line to difference", GH_ParamAccess.item);
            pManager.AddLineParameter("Lines", "DL", "Lines to difference from the main line", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Differenced lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Line mainLine = Line.Unset;
            List<Line> differenceLines = new List<Line>();

            // Both the main line and the list are required. If either read fails, the method
            // returns and the output stays empty.
            if (!DA.GetData(0, ref mainLine)) { return; }
            if (!DA.GetDataList(1, differenceLines)) { return; }

            var differencedLines = STUDIO.Core.Geometry.Line.CreateBooleanDifference(
                mainLine.ToStudioLine(),
                differenceLines.Select(l => l.ToStudioLine())
                );

            DA.SetDataList(0, differencedLines.Select(l => l.ToRhinoLine()).ToList());
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("BE5081A9-AA4E-425D-A671-91AAF1795BBD");

    }
}
