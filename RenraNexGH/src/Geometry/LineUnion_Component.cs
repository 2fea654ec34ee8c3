/*
 * Grasshopper component that merges a list of lines into unioned lines, taken along a projection
 * line. The projection line is the optional second input, or else the first line of the list. The
 * lines are converted to the library's line type, combined by Line.CreateBooleanUnion, and
 * converted back as a list.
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
    public class LineUnion_Component : STUDIOLicensedComponent
    {
        public LineUnion_Component() : base("Line Union", "LUnion", "Union a list of lines", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Lines to union", GH_ParamAccess.list);
            pManager.AddLineParameter("Projection Line", "PL", "Optional line to create the union along. By default, the first line in the list is used.", GH_ParamAccess.item);

            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Lines", "L", "Unioned lines", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lines = new List<Line>();
            Line projectionLine = Line.Unset;

            if (!DA.GetDataList(0, lines)) return;
            // The fallback runs whenever the optional input yields nothing. Which line is chosen
            // affects the result, since every line is considered along it.
            if (!DA.GetData(1, ref projectionLine)) projectionLine = lines.FirstOrDefault();

            var output = STUDIO.Core.Geometry.Line.CreateBooleanUnion(lines.Select(l => l.ToSFLine()), projectionLine.ToSFLine());

            DA.SetDataList(0, output.Select(l => l.ToRhinoLine()).ToList());
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FA5E5005-C6D1-48E3-A37C-91D098E7874C");
    }
}
