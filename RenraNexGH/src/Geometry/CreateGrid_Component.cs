/*
 * Grasshopper component that lays out a list of GridItems with a Grid and outputs one Rhino
 * transform per item. The items are unwrapped from GH_GridItem and handed to Grid, the optional X,
 * Y and Z counts are applied, and Compute runs. Each item's Transform is then converted with
 * GeomConvert.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Layout;
using STUDIO.GH.Components;
using RenraNex.Environment.Credentials;
using RenraNex.Projects;
using RenraNexGH.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GeomConvert = STUDIO.RhinoCommon.Extensions.GeometryConversions;

namespace RenraNexGH.Geometry
{

    public class CreateGrid_Component
        : STUDIOLicensedComponent
    {
        public CreateGrid_Component()
            : base("Create Grid", "Grid", "Create Grid", "RenraNex", "08_Geometry")
        { }

        #region Method

        public override GH_Exposure Exposure => GH_Exposure.hidden;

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
            List<GH_GridItem> itemGhs = new List<GH_GridItem>();
            // The value -1 is only a placeholder; all four inputs must still be supplied, or
            // SolveInstance returns early.
            int xCount = -1;
            int yCount = -1;
            int zCount = -1;

            if (!DA.GetDataList(0, itemGhs)) { return; }
            if (!DA.GetData(1, ref xCount)) { return; }
            if (!DA.GetData(2, ref yCount)) { return; }
            if (!DA.GetData(3, ref zCount)) { return; }

            var sourceItems = itemGhs.Select(x => x.Value).ToList();
            var grid = new Grid(sourceItems);

            // Only positive counts reach the grid, and 0 or a negative value leaves that axis at
            // whatever the Grid already holds. For example, X=3, Y=0, Z=1 sets only XCount and
            // ZCount.
            if (xCount > 0) { grid.XCount = xCount; }
            if (yCount > 0) { grid.YCount = yCount; }
            if (zCount > 0) { grid.ZCount = zCount; }

            grid.Compute();
            // Transforms are read after Compute from the same item objects passed to Grid, in
            // input order, so output i belongs to input item i.
            var transforms = sourceItems.Select(x => GeomConvert.ToRhinoTransform(x.Transform));

            DA.SetDataList(0, transforms);
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("DE384425-E2AE-4527-94A2-2E71226907DA");

        #endregion
    }

}
