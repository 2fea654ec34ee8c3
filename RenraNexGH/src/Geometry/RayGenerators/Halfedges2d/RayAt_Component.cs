/*
 * Builds a RayAt ray generator from a parameter along a halfedge, default 0.5, and an absolute
 * offset along it, default 0. It takes no geometry input, so the halfedge is not supplied here.
 * Both reads ignore their return values and the locals carry the same defaults, so a generator is
 * produced on every solve. Unlike the other components, this one derives directly from
 * GH_Component rather than STUDIOLicensedComponent.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.Generators.Generic;
using STUDIO.Core.Geometry.Rays.Generators.HalfEdges;
using STUDIO.Core.Geometry.Rays.Generators.Points;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utility;
using System;

namespace RenraNexGH.Geometry.RayGenerators.Halfedges2d
{
    public class RayAt_Component : GH_Component
    {
        public RayAt_Component() : base("[HalfEdge2d] RayAt", "RayAt", "Generates a ray perpendicular to a halfedge", "STUDIO", "Ray Generators") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of 0.5 is the parameter value used when nothing is connected; the value
            // is not range-checked before reaching RayAt.
            pManager.AddNumberParameter("Parameter", "P", "Parameter along the halfedge to generate the ray at", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Offset", "O", "Absolute offset of the ray along the halfedge", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param(), "Ray Generator", "G", "Ray Generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double parameter = 0.5;
            double offset = 0.0;

            // Return values are ignored on purpose: if a read fails, the initialised defaults
            // above are kept and RayAt is still constructed.
            DA.GetData(0, ref parameter);
            DA.GetData(1, ref offset);

            RayAt rayAt = new RayAt(parameter, offset);

            DA.SetData(0, new GH_RayGenerator(rayAt));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2D6B94A2-CB26-4CA4-9BF3-1BE86E948FE9");
    }

}
