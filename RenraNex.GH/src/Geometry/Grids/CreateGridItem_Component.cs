/*
 * Wraps one piece of geometry and a plane as a grid item for the grid layout components.
 * SolveInstance reads both inputs and measures the geometry's bounding box in the plane's own
 * coordinate system. It then converts that box and the plane to the STUDIO types and outputs them
 * together as a single GH_GridItem.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Layout;
using STUDIO.Core.Geometry.Exceptions;
using Plane = Rhino.Geometry.Plane;
using Box = Rhino.Geometry.Box;

namespace RenraNex.GH.Geometry.Grids
{
    public class CreateGridItem_Component : STUDIOLicensedComponent
    {
        public CreateGridItem_Component() : base(
            "Create Grid Item",
            "GridItem",
            "Create Grid Item",
            "STUDIO",
            "Grid")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometry", "G", "Geometry", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GridItem_Param(), "GridItem", "I", "Grid Item", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GeometryBase geo = null;
            Plane plane = Plane.Unset;
            
            // If either input is missing or fails to convert, the method returns and this run
            // produces no output.
            if (!DA.GetData(0, ref geo)) { return; }
            if (!DA.GetData(1, ref plane)) { return; }

            // GetBoundingBox(plane) returns a box aligned to the plane and expressed in plane
            // coordinates, so the item's extent is measured along the plane's axes rather than the
            // world axes.
            var geoBound = new Box(geo.GetBoundingBox(plane)).ToStudioBox();
            var gridItem = new GridItem(geoBound, plane.ToStudioPlane());
            DA.SetData(0, new GH_GridItem(gridItem));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8D08CB6E-2600-4CD2-821C-30F8D837EB6B");
    }
}
