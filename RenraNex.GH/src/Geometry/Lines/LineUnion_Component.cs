/*
 * Merges a list of lines with STUDIO's Line.CreateBooleanUnion, measured along a projection line.
 * SolveInstance converts the inputs to STUDIO lines, calls the union, and converts every returned
 * line back to a Rhino line. Unlike the intersection component, it outputs a list, since the union
 * can yield several lines.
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
    public class LineUnion_Component : STUDIOLicensedComponent
    {
        public LineUnion_Component() : base(
            "Line Union",
            "LUnion",
            "Union a list of lines",
            "STUDIO",
            "Lines")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Lines to union", GH_ParamAccess.list);
            pManager.AddLineParameter("Projection Line", "PL", "Optional line to create the union along. By default, the first line in the list is used.", GH_ParamAccess.item);
            // Marking the projection input optional lets the component run without it. The
            // fallback value is chosen in SolveInstance.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Unioned lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lines = new List<Line>();
            Line projectionLine = Line.Unset;

            if (!DA.GetDataList(0, lines)) { return; }
            // When no projection line is supplied, the first line of the list is used instead. For
            // the list A, B, C, the union is taken along A.
            if (!DA.GetData(1, ref projectionLine)) { projectionLine = lines.FirstOrDefault(); }

            var unionedLines = STUDIO.Core.Geometry.Line.CreateBooleanUnion(
                lines.Select(l => l.ToStudioLine()),
                projectionLine.ToStudioLine()
                );

            // ToList materialises the converted lines before they are handed to Grasshopper as the
            // list output.
            DA.SetDataList(0, unionedLines.Select(l => l.ToRhinoLine()).ToList());
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("FA5E5005-C6D1-48E3-A37C-91D098E7874C");

    }
}
