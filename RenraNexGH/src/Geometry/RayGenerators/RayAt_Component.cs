/*
 * Produces a half-edge ray generator from two numbers: a parameter along the half-edge and an
 * absolute offset. SolveInstance needs no upstream geometry and always outputs a RayAt generator.
 * Any value not supplied falls back to 0.5 and 0.0.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.HalfEdges;
using STUDIO.GH.Components;
using System;
using GH_IO.Serialization;

namespace RenraNexGH.Geometry.RayGenerators
{
    public class RayAt_Component : GH_Component
    {
        public RayAt_Component()
            : base("[HalfEdge2d] RayAt", "RayAt",
                "Generates a ray perpendicular to a halfedge",
                "STUDIO",
                "Ray Generators")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Both inputs have defaults, so the component can solve with nothing connected.
            pManager.AddNumberParameter(
                "Parameter",
                "P",
                "Parameter along the halfedge to generate the ray at",
                GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter(
                "Offset",
                "O",
                "Absolute offset of the ray along the halfedge",
                GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
                new RayGenerator_Param(),
                "Ray Generator",
                "G",
                "Ray Generator",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var parameter = 0.5;
            var offset = 0.0;
            
            // The GetData results are ignored. When an input yields nothing, the local keeps its
            // initial value, which matches the registered default.
            DA.GetData(0, ref parameter);
            DA.GetData(1, ref offset);
            // The values go to RayAt unchanged, so a parameter of 1.5 reaches it as 1.5.
            var generator = new RayAt(parameter, offset);
            
            DA.SetData(0, new GH_RayGenerator(generator));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("2D6B94A2-CB26-4CA4-9BF3-1BE86E948FE9");
    }
}
