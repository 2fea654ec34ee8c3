/*
 * Packages a parameter along a halfedge and an absolute offset into a RayAt ray generator. Neither
 * input is required, and unlike the other ray generator components shown, it derives from
 * GH_Component directly.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.Core.Geometry.Rays.Generators.HalfEdges;
using STUDIO.GH.Params;
using System;

namespace RenraNex.GH.Geometry.RayGenerators.Halfedges2d
{
    public class RayAt_Component : GH_Component
    {
        public RayAt_Component() : base("[HalfEdge2d] RayAt", "RayAt", "Generates a ray perpendicular to a halfedge", "STUDIO", "Ray Generators") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Parameter", "P", "Parameter along the halfedge to generate the ray at", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Offset", "O", "Absolute offset of the ray along the halfedge", GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The locals repeat the registered defaults, so RayAt still receives 0.5 and 0.0 if a
            // read yields nothing; the GetData results are not checked for that reason.
            double parameter = 0.5;
            double offset = 0.0;
            DA.GetData(0, ref parameter);
            DA.GetData(1, ref offset);
            // No range check is applied, so a parameter outside 0 to 1 or a negative offset goes
            // straight to RayAt.
            RayAt rayAt = new RayAt(parameter, offset);
            DA.SetData(0, new GH_RayGenerator(rayAt));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2D6B94A2-CB26-4CA4-9BF3-1BE86E948FE9");
    }
}
