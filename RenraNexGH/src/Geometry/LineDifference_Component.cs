/*
 * Grasshopper component that subtracts a list of lines from one line and outputs the pieces that
 * remain. The Rhino lines are converted to the library's line type and passed to
 * Line.CreateBooleanDifference, and each resulting line is converted back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using STUDIO.GH.Components;

using STUDIO.RhinoCommon.Extensions;
using System.Drawing;

namespace RenraNexGH.Geometry
{
    public class LineDifference_Component : STUDIOLicensedComponent
    {
        public LineDifference_Component() : base("Line Difference", "LDiff", "DIfference a list of lines from another line", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Line to difference", GH_ParamAccess.item);
            pManager.AddLineParameter("Lines", "DL", "Lines to difference from the main line", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Differenced lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Line line = Line.Unset;
            List<Line> differenceLines = new List<Line>();

            if (!DA.GetData(0, ref line)) return;
            // Both inputs are required. If either cannot be read, the solve returns without
            // setting any output.
            if (!DA.GetDataList(1, differenceLines)) return;

            var output = STUDIO.Core.Geometry.Line.CreateBooleanDifference(line.ToSFLine(), differenceLines.Select(l => l.ToSFLine()));

            // The difference can yield any number of pieces, which is why the output is registered
            // with list access.
            DA.SetDataList(0, output.Select(l => l.ToRhinoLine()).ToList());
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("BE5081A9-AA4E-425D-A671-91AAF1795BBD");
    }
}
