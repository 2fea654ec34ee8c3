/*
 * Arranges a list of grid items and outputs one transform per item. The items are unwrapped from
 * their GH_GridItem wrappers and handed to a Grid. Each axis count is applied only when it is
 * positive, and then Compute runs. Each item's Transform is then read from the same item objects,
 * converted to a Rhino transform and output in the input order.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Layout;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Geometry.Grids 
{
    public class CreateGrid_Component : STUDIOLicensedComponent 
    {
        public CreateGrid_Component() : base("Create Grid", "Grid", 
            "Create Grid", "STUDIO", "Grid") { }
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
            List<GH_GridItem> gridItems = new List<GH_GridItem>();
            // The -1 values are placeholders. All three counts are required inputs, so they are
            // always overwritten before they are used.
            int xCount = -1, yCount = -1, zCount = -1;

            // Get data //
            if (!DA.GetDataList(0, gridItems)) return;
            if (!DA.GetData(1, ref xCount)) return;
            if (!DA.GetData(2, ref yCount)) return;
            if (!DA.GetData(3, ref zCount)) return;

            // Geometry //
            var items = gridItems.Select(x => x.Value).ToList();
            var grid = new Grid(items);

            // A zero or negative count leaves the Grid's own value for that axis untouched. For
            // example, X = 0, Y = 3, Z = -1 sets only YCount to 3.
            if(xCount > 0)
                grid.XCount = xCount;

            if (yCount > 0)
                grid.YCount = yCount;

            if (zCount > 0)
                grid.ZCount = zCount;

            // Compute has to run after the counts are set, and before the transforms are read
            // below.
            grid.Compute();

            // Set data //
            var transformations = items.Select(x => x.Transform.ToRhinoTransform());
            // The output list matches the input list one to one: the nth transform belongs to the
            // nth grid item.
            DA.SetDataList(0, transformations);
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("DE384425-E2AE-4527-94A2-2E71226907DA");
    }
}
