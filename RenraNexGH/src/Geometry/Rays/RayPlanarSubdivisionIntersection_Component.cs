/*
 * Intersects a ray with a planar subdivision and returns the result as a Rhino line. SolveInstance
 * reads the subdivision and the ray, then picks a line strategy: the optional input if given,
 * otherwise a FirstPositive default. It asks RayPSubIntersection for the intersection line and
 * maps that result onto the subdivision's plane with To3d. Finally, it converts the mapped result
 * to a Rhino Line.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using GH_IO.Serialization;
using Param_Plane = Grasshopper.Kernel.Parameters.Param_Plane;

namespace RenraNexGH.Geometry.Rays
{
    public class RayPlanarSubdivisionIntersection_Component : STUDIOLicensedComponent
    {
        public RayPlanarSubdivisionIntersection_Component()
            : base("Ray - Planar Subdivision Intersection", "Ray-PS", "Intersect a ray with a planar intersection", "STUDIO",
                "Rays")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new PSub_Param(),
                "Planar Subdivision",
                "PS",
                "Planar Subdivision to intersect",
                GH_ParamAccess.item);
            pManager.AddParameter(
                new Ray_Param(),
                "Ray",
                "R",
                "Ray to intersect",
                GH_ParamAccess.item);
            pManager.AddParameter(
                new RayLineStrategy_Param(),
                "Ray Line Strategy",
                "S",
                "Ray line intersection strategy",
                GH_ParamAccess.item);
            
            // Only the strategy is optional. The subdivision and the ray must both arrive for the
            // component to run.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter(
                "Result",
                "R",
                "Result of intersection",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Ray ray = new GH_Ray();
            GH_PSub psub = new GH_PSub();
            GH_RayLineStrategy strategy = new GH_RayLineStrategy();
            
            if (!DA.GetData(0, ref psub)) return;
            if (!DA.GetData(1, ref ray)) return;
            
            // The result of this read is ignored. The null-conditional chain below covers both a
            // null wrapper and a wrapper whose Value is null.
            DA.GetData(2, ref strategy);
            // FirstPositive(true) is used whenever no strategy value is available.
            IRayLineStrategy rayLineStrategy = strategy?.Value ?? new FirstPositive(true);
            
            var intersection = new RayPSubIntersection(ray.Value, psub.Value);
            var result = intersection.GetIntersectionLine(rayLineStrategy);
            // A null result from GetIntersectionLine sets the output to null and skips the plane
            // mapping below.
            if (result == null)
            {
                DA.SetData(0, null);
                return;
            }
            // The 2D result is mapped with the plane of the same subdivision the ray was
            // intersected with, then converted to a Rhino Line.
            DA.SetData(0, result.To3d(psub.Plane3d.ToStudioPlane()).ToRhinoLine());
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A3A6FB06-59EF-4847-ABB3-C1111F531114");
    }
}
