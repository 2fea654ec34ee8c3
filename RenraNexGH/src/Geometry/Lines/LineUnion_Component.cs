/*
 * Merges a list of lines into unioned lines. The inputs are converted to STUDIO lines and passed
 * to CreateBooleanUnion together with a projection line. That projection line is either supplied
 * by the user or taken from the first input line. The result is converted back to Rhino lines and
 * output as a list.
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
    public class LineUnion_Component : STUDIOLicensedComponent
    {
        public LineUnion_Component() : base("Line Union", "LUnion",
            "Union a list of lines", "STUDIO", "Lines") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access gathers all the lines into a single solve, so they are unioned together
            // rather than one by one.
            pManager.AddLineParameter("Lines", "L", "Lines to union", GH_ParamAccess.list);
            pManager.AddLineParameter("Projection Line", "PL",
                "Optional line to create the union along. By default, the first line in the list is used.", GH_ParamAccess.item);

            // Marking the input optional lets the solve run without a projection line, which
            // triggers the fallback in SolveInstance.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Unioned lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var lines = new List<Rhino.Geometry.Line>();
            var projectionLine = Rhino.Geometry.Line.Unset;

            // Get data //
            if (!DA.GetDataList(0, lines)) return;
            // When no projection line is supplied, the first input line takes its place. For
            // example, with lines A, B and C and an empty PL input, A is passed as the projection
            // line.
            if (!DA.GetData(1, ref projectionLine))
                projectionLine = lines.FirstOrDefault();

            // Geometry //
            var union = STUDIO.Core.Geometry.Line.CreateBooleanUnion(lines.Select(l => l.ToStudioLine()), projectionLine.ToStudioLine());

            // Set data //
            DA.SetDataList(0, union.Select(l => l.ToRhinoLine()).ToList());
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper uses this Guid to find the component in saved definitions, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("FA5E5005-C6D1-48E3-A37C-91D098E7874C");
    }
}
