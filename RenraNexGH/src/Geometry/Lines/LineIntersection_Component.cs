/*
 * Reads a list of Rhino lines and an optional projection line, converts them to STUDIO lines,
 * intersects them along the projection line and outputs one Rhino line. If the list cannot be
 * read, the solve stops and no output is set.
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
    /// <summary>
    /// Intersects a list of lines measured along a projection line and outputs a single line.
    /// </summary>
    public class LineIntersection_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// The component appears under the STUDIO tab in the Lines panel.
        /// </summary>
        public LineIntersection_Component() : base("Line Intersection", "LInt",
            "Intersect a list of lines", "STUDIO", "Lines") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Lines to intersect", GH_ParamAccess.list);
            pManager.AddLineParameter("Projection Line", "PL",
                "Optional line to create the intersection along. By default, the first line in the list is used.", GH_ParamAccess.item);

            // Only the projection line is optional; the Lines list must be supplied.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var lines = new List<Rhino.Geometry.Line>();
            // Line.Unset is replaced by the first input line whenever no projection line is read.
            var projectionLine = Rhino.Geometry.Line.Unset;

            // Get data //
            if (!DA.GetDataList(0, lines)) return;
            // The projection line is optional; when it is not supplied, the first input line is
            // used.
            if (!DA.GetData(1, ref projectionLine))
                projectionLine = lines.FirstOrDefault();

            // Geometry //
            var intersectionLine = STUDIO.Core.Geometry.Line.CreateBooleanIntersection(lines.Select(l => l.ToStudioLine()), projectionLine.ToStudioLine());

            // Set data //
            DA.SetData(0, intersectionLine.ToRhinoLine());
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper identifies saved instances of this component by this GUID, so changing it
        /// breaks existing definitions that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("5269255E-6F24-43AE-B83D-87F9D1B7D9C9");
    }
}
