/*
 * Builds a ray line strategy that subtracts a list of strategies from one base strategy, which the
 * component text calls a boolean difference. SolveInstance reads the base as a single item, then
 * reads the subtractors as a list. It unwraps each Grasshopper wrapper to its core strategy and
 * hands both to Difference. If either read fails, the method returns before constructing anything,
 * so no output is set for that iteration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.Rays.Strategies
{
    public class Difference_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        /// <summary>
        /// Shares the third ribbon group with the Union, Intersection and Positive Negative
        /// components.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        
        #endregion
        
        #region Constructor
        
        public Difference_Component() : base("Difference", "Difference",
            "Boolean difference the result of ray line strategies", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Base Strategy", 
                "B", "Ray Line Strategy to use as base", GH_ParamAccess.item);
            // List access means the whole list of subtractors arrives in one SolveInstance call
            // instead of one call per item.
            pManager.AddParameter(new RayLineStrategy_Param(), "Subtractor Strategies", 
                "S", "Ray Line Strategies to use as subtractors", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", 
                "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RayLineStrategy baseStrategy = new GH_RayLineStrategy();
            List<GH_RayLineStrategy> subtractors = new List<GH_RayLineStrategy>();

            if (!DA.GetData(0, ref baseStrategy))
            {
                return;
            }
            
            // Both reads must succeed. A failed list read ends the iteration with the output left
            // empty, even though a base was already read.
            if (!DA.GetDataList(1, subtractors))
            {
                return;
            }

            // Select keeps the input order, so the subtractors reach Difference in the order they
            // were wired. For example, base A with subtractors [B, C] becomes Difference(A, [B,
            // C]).
            var difference = new Difference(baseStrategy.Value, subtractors.Select(s => s.Value).ToList());
            
            DA.SetData(0, new GH_RayLineStrategy(difference));
        }

        #endregion

        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Changing this id would stop saved definitions from finding the component.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("F2B1C2BC-1A5D-461E-8DE9-7C9771172562");
        
        #endregion
    }
}
