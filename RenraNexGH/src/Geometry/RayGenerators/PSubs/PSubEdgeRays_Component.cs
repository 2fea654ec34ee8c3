/*
 * Turns a ray generator that works on single half-edges into one that works on a whole PSub, with
 * a HalfEdge2d condition choosing which edges take part. SolveInstance reads the edge-level
 * generator and the optional condition, builds a PSubEdgeRays from them, and outputs it wrapped as
 * a PSub-typed generator goo.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.PSubs;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Geometry.RayGenerators.PSubs
{
    public class PSubEdgeRays_Component : GH_Component
    {
        public PSubEdgeRays_Component() : base("[PSub] Edge Rays", "EdgeRay", "Creates rays based on halfedges in a psub", "STUDIO", "Ray Generators")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
			pManager.AddParameter(new RayGenerator_Param<HalfEdge2d>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
			pManager.AddParameter(new Condition_Param<HalfEdge2d>(), "Condition", "C", "Condition to select which edges should generate rays", GH_ParamAccess.item);

			// Index 1 is the condition input, so the component can solve with only a generator
			// connected.
			pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<PSub>(), "Ray Generator", "G", "Ray generator", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
			GH_RayGenerator<HalfEdge2d> rayGeneratorGoo = new GH_RayGenerator<HalfEdge2d>();
			GH_Condition<HalfEdge2d> conditionGoo = new GH_Condition<HalfEdge2d>();

			// Without a generator there is nothing to wrap, so the solve ends with no output.
			if (!DA.GetData(0, ref rayGeneratorGoo)) return;

			// The result is ignored on purpose: when no condition arrives, conditionGoo keeps its
			// freshly constructed state and the fallback below applies.
			DA.GetData(1, ref conditionGoo);

			// A null condition value is replaced by a TrueCondition, so PSubEdgeRays never
			// receives null here.
			ICondition<HalfEdge2d> condition = conditionGoo.Value ?? new TrueCondition<HalfEdge2d>();

			PSubEdgeRays edgeRays = new PSubEdgeRays(rayGeneratorGoo.Value, condition);

			DA.SetData(0, new GH_RayGenerator<PSub>(edgeRays));
        }

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Grasshopper finds this component in saved definitions by this GUID, so it must stay the
		/// same.
		/// </summary>
		public override Guid ComponentGuid => new Guid("AA27F241-E585-445D-A6EB-E544987167A7");
    }
}
