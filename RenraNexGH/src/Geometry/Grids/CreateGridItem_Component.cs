/*
 * Wraps a geometry object and a plane into one grid item for the Create Grid component. The
 * geometry's bounding box is measured in the plane's coordinate system and made into a box. That
 * box and the plane are converted to the STUDIO types and paired in a GridItem. The item is output
 * wrapped in a GH_GridItem.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Layout;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;

namespace RenraNexGH.Geometry.Grids 
{
    public class CreateGridItem_Component : STUDIOLicensedComponent 
    {
        public CreateGridItem_Component() : base("Create Grid Item", "GridItem", 
            "Create Grid Item", "STUDIO", "Grid") { }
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
            Rhino.Geometry.GeometryBase geometry = null;
            Rhino.Geometry.Plane plane = Rhino.Geometry.Plane.Unset;

            // Get data //
            if (!DA.GetData(0, ref geometry)) return;
            // Both inputs are required, and if either is missing the solve stops with no output.
            // The bounding box built below is aligned to this plane rather than to the world axes,
            // so a rotated plane gives a box whose edges follow the plane's axes.
            if (!DA.GetData(1, ref plane)) return;

            // Geometry //
            IGridItem gridItem = new GridItem(new Rhino.Geometry.Box(geometry.GetBoundingBox(plane)).ToStudioBox(), plane.ToStudioPlane());

            // Set data //
            DA.SetData(0, new GH_GridItem(gridItem));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper uses this Guid to find the component in saved definitions, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8D08CB6E-2600-4CD2-821C-30F8D837EB6B");
    }
}
