/*
 * Combines a list of lines into one intersection line measured along a projection line.
 * SolveInstance converts the Rhino lines to STUDIO lines and calls STUDIO's
 * Line.CreateBooleanIntersection with the list and the projection line. It outputs the returned
 * line as a single Rhino line.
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
    public class LineIntersection_Component : STUDIOLicensedComponent
    {
        public LineIntersection_Component() : base(
            "Line Intersection",
            "LInt",
            "Intersect a list of lines",
            "STUDIO",
            "Lines")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Lines to intersect", GH_ParamAccess.list);
            pManager.AddLineParameter("Projection Line", "PL", "Optional line to create the intersection along. By default, the first line in the list is used.", GH_ParamAccess.item);
            // Marking the projection input optional lets the component run without it. The
            // fallback value is chosen in SolveInstance.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lines = new List<Line>();
            Line projectionLine = Line.Unset;

            // Without the list of lines there is nothing to intersect, so a failed read ends the
            // run with no output.
            if(!DA.GetDataList(0, lines)) { return; }
            // When the projection input is empty or fails to convert, the first line in the list
            // becomes the projection line. For the list A, B, C, the operation then runs along A.
            if(!DA.GetData(1, ref projectionLine)) { projectionLine = lines.FirstOrDefault(); }

            var intersectionLine = STUDIO.Core.Geometry.Line.CreateBooleanIntersection(
                lines.Select(l => l.ToStudioLine()),
                projectionLine.ToStudioLine()
                );

            DA.SetData(0, intersectionLine.ToRhinoLine());
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("5269255E-6f24-43AE-B83D-87f9d1B7D9C9");

    }
}
