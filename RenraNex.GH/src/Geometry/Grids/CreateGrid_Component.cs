/*
 * Lays out a list of grid items and returns one transform per item. SolveInstance unwraps the
 * items and builds a Grid from them. It overrides the grid's X, Y and Z counts only where a
 * positive count is given, runs Compute, and then reads each item's Transform and converts it to a
 * Rhino transform. The output list follows the order of the input items. All four inputs must
 * supply data, or nothing is output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Layout;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Geometry.Grids
{
    public class CreateGrid_Component : STUDIOLicensedComponent
    {
        public CreateGrid_Component() : base(
            "Create Grid",
            "Grid",
            "Create Grid",
            "STUDIO",
            "Grid")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GridItem_Param(), "GridItems", "I", "Grid Items", GH_ParamAccess.list);

            pManager.AddIntegerParameter("X Count", "X", "Number of items in the X direction", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y Count", "Y", "Number of items in the Y direction", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Z Count", "Z", "Number of items in the Z direction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter("Transformations", "X", "Transformations for each item", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_GridItem> gridItemList = new List<GH_GridItem>();
            int xCount = -1;
            int yCount = -1;
            int zCount = -1;

            // Each of the four inputs is required, and a failed read returns before the Grid is
            // built, so the placeholder -1 counts never reach it.
            if (!DA.GetDataList(0, gridItemList)) { return; }
            if (!DA.GetData(1, ref xCount)) { return; }
            if (!DA.GetData(2, ref yCount)) { return; }
            if (!DA.GetData(3, ref zCount)) { return; }

            // The same item objects that go into the Grid are read back on the transforms line, so
            // their Transform values are the ones present after Compute.
            var itemList = gridItemList.Select(x => x.Value).ToList();
            var grid = new Grid(itemList);

            // A count of zero or less is ignored and the Grid keeps its own count. For example, X
            // = 0, Y = 3, Z = -1 sets only YCount.
            if (xCount > 0) { grid.XCount = xCount; }
            if (yCount > 0) { grid.YCount = yCount; }
            if (zCount > 0) { grid.ZCount = zCount; }

            grid.Compute();

            // This is a lazy Select, so the conversion runs when SetDataList enumerates it, which
            // is still after Compute.
            var transforms = itemList.Select(x => x.Transform.ToRhinoTransform());

            DA.SetDataList(0, transforms);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("DE384425-E2AE-4527-94A2-2E71226907DA");
    }
}
