/*
 * Grasshopper component that turns one piece of geometry and a reference plane into a GridItem. It
 * measures the geometry's bounding box aligned to the plane, converts that box and the plane to
 * STUDIO types through GeomConvert, and wraps the resulting GridItem in GH_GridItem for output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Layout;
using STUDIO.GH.Components;
using RenraNexGH.Params;
using System;
using System.Drawing;
using GeomConvert = STUDIO.RhinoCommon.Extensions.GeometryConversions;

namespace RenraNexGH.Geometry
{

    public class CreateGridItem_Component
        : STUDIOLicensedComponent
    {
        public CreateGridItem_Component()
            : base("Create Grid Item", "GridItem", "Create Grid Item", "RenraNex", "08_Geometry")
        { }

        #region Method

        public override GH_Exposure Exposure => GH_Exposure.hidden;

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
            GeometryBase geometryBase = null;
            Plane refPlane = Plane.Unset;

            // Both inputs are required; if either one is missing, the component returns with no
            // output.
            if (!DA.GetData(0, ref geometryBase)) { return; }
            if (!DA.GetData(1, ref refPlane)) { return; }

            // GetBoundingBox(refPlane) measures extents along the plane's axes, so the box fits
            // the geometry as seen from refPlane rather than from the world axes.
            var boundingSfBox = GeomConvert.ToSFBox(new Box(geometryBase.GetBoundingBox(refPlane)));
            var plane = GeomConvert.ToSFPlane(refPlane);

            IGridItem gridItem = new GridItem(boundingSfBox, plane);

            DA.SetData(0, new GH_GridItem(gridItem));
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("8D08CB6E-2600-4CD2-821C-30F8D837EB6B");

        #endregion
    }

}
