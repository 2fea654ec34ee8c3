/*
 * Wraps a per-halfedge ray generator and an optional halfedge condition into one ray generator
 * that works on a whole psub, exposed as a Grasshopper component. SolveInstance reads the
 * generator, uses a TrueCondition when no condition value arrives, builds a PSubEdgeRays from the
 * two and outputs it wrapped for the canvas. The inputs are typed on HalfEdge2d while the output
 * is typed on PSub, so this component is where edge-level rules become psub-level input.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Rays.Generators.PSubs;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.RayGenerators.PSubs
{
    public class PSubEdgeRays_Component : GH_Component
    {
        
        #region Properties

        /// <summary>
        /// Places the component in the fourth ribbon group of its category.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        
        #endregion
        
        #region Constructor
        
        public PSubEdgeRays_Component() : base("[PSub] Edge Rays", "EdgeRay",
            "Creates rays based on halfedges in a psub", "STUDIO", "Ray Generators")
        {
        }

        #endregion

        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<HalfEdge2d>(), "Ray Generator", 
                "G", "Ray generator", 
                GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdge2d>(), "Condition", 
                "C", "Condition to select which edges should generate rays", 
                GH_ParamAccess.item);
            // Marks the condition input optional, so the component still solves when only a
            // generator is wired.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayGenerator_Param<PSub>(), "Ray Generator", 
                "G", "Ray generator",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RayGenerator<HalfEdge2d> generator = new GH_RayGenerator<HalfEdge2d>();
            
            // Without a generator there is nothing to wrap, so this iteration returns and leaves
            // the output empty.
            if (!DA.GetData(0, ref generator))
            {
                return;
            }

            GH_Condition<HalfEdge2d> ghCondition = new GH_Condition<HalfEdge2d>();

            // The result of this read is ignored. When nothing arrives, ghCondition keeps the
            // freshly constructed wrapper, and the null check below decides what is used.
            DA.GetData(1, ref ghCondition);

            // The ?? operator ensures that PSubEdgeRays never receives a null condition.
            ICondition<HalfEdge2d> condition = ghCondition.Value ?? new TrueCondition<HalfEdge2d>();

            var output = new PSubEdgeRays(generator.Value, condition);
            
            DA.SetData(0, new GH_RayGenerator<PSub>(output));
        }
        
        #endregion

        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper stores this id in saved definitions to find the component again, so it must
        /// stay fixed.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("AA27F241-E585-445D-A6EB-E544987167A7");
        
        #endregion
    }
}
