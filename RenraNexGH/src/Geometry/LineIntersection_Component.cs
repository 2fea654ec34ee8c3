/*
 * Grasshopper component that intersects a list of lines into a single line, taken along a
 * projection line. The projection line comes from the optional second input, or else falls back to
 * the first line in the list. The lines are converted to the library's line type and passed to
 * Line.CreateBooleanIntersection, and the single result is converted back.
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
    public class LineIntersection_Component : STUDIOLicensedComponent
    {
        public LineIntersection_Component() : base("Line Intersection", "LInt", "Intersect a list of lines", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Lines to intersect", GH_ParamAccess.list);
            pManager.AddLineParameter("Projection Line", "PL", "Optional line to create the intersection along. By default, the first line in the list is used.", GH_ParamAccess.item);

            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lines = new List<Line>();
            Line projectionLine = Line.Unset;

            if (!DA.GetDataList(0, lines)) return;
            // GetData returns false when the optional input is unconnected, and that triggers the
            // fallback. If the list were empty, FirstOrDefault would give default(Line), a
            // zero-length line from the origin to the origin.
            if (!DA.GetData(1, ref projectionLine)) projectionLine = lines.FirstOrDefault();

            // Every line is considered along projectionLine, so which line is chosen as the
            // projection line affects the result.
            var output = STUDIO.Core.Geometry.Line.CreateBooleanIntersection(lines.Select(l => l.ToSFLine()), projectionLine.ToSFLine());

            // Unlike union and difference, the result here is a single line, so the output uses
            // item access.
            DA.SetData(0, output.ToRhinoLine());
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("5269255E-6F24-43AE-B83D-87F9D1B7D9C9");
    }
}
