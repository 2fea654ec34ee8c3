/*
 * Grasshopper component that builds a ray from a 3D origin, a 3D direction and a plane.
 * SolveInstance reads the three inputs in their registered order. It converts each input to STUDIO
 * types, expresses the point and the vector as 2D values in that plane, and outputs a GH_Ray
 * holding both the 2D ray and the original plane. The aliases make Point3d, Vector3d and Plane
 * refer to the Rhino types in this file.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using Point3d = Rhino.Geometry.Point3d;
using Vector3d = Rhino.Geometry.Vector3d;
using Plane = Rhino.Geometry.Plane;
using System;
using System.Drawing;
using GeomConvert = STUDIO.RhinoCommon.Extensions.GeometryConversions;

namespace RenraNexGH.Geometry
{
    public class CreateRay_Component
        : STUDIOLicensedComponent
    {
        public CreateRay_Component()
            : base("Create Ray", "Ray", "Create a ray", "RenraNex", "08_Geometry")
        { }

        #region Method

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs 0, 1 and 2 must keep this order, because SolveInstance reads them by these
            // indices.
            pManager.AddPointParameter("Origin", "O", "Origin of ray", GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "D", "Direction of ray", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Ray Plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Ray_Param(), "Ray", "R", "Ray", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The Unset values are never used, because each failed GetData below returns before
            // the ray is built.
            Point3d origin = Point3d.Unset;
            Vector3d direction = Vector3d.Unset;
            Plane plane = Plane.Unset;

            // A missing origin, direction or plane ends the solve with no output.
            if (!DA.GetData(0, ref origin)) { return; }
            if (!DA.GetData(1, ref direction)) { return; }
            if (!DA.GetData(2, ref plane)) { return; }

            // Origin and direction are turned into 2D coordinates in the plane, and the plane is
            // kept so the ray can be placed back in 3D.
            var ray = new GH_Ray(new Ray2d(GeomConvert.ToStudioPoint3d(origin).To2d(GeomConvert.ToStudioPlane(plane)), GeomConvert.ToStudioVector3d(direction).To2d(GeomConvert.ToStudioPlane(plane))), plane);

            DA.SetData(0, ray);
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved Grasshopper documents find this component by this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("481B2872-ED48-41BA-AB8D-AED6F842B8E0");

        #endregion
    }

}
