/*
 * Combines any number of ray line strategies into one Intersection strategy, which the component
 * text says boolean-intersects their results. A single list input is read whole, and each wrapper
 * is unwrapped to its core strategy in order. The combined strategy is then output as one item.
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
    public class Intersection_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        
        #endregion
        
        #region Constructor
        
        public Intersection_Component() : base("Intersection", "Intersection",
            "Boolean intersect the result of ray line strategies", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access makes Grasshopper pass every wired strategy in a single call, so one
            // Intersection is built per list rather than per item.
            pManager.AddParameter(new RayLineStrategy_Param(), "Strategies", 
                "S", "Ray Line Strategies", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", 
                "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_RayLineStrategy> strategies = new List<GH_RayLineStrategy>();
            
            // A failed list read ends the iteration before anything is built, leaving the output
            // empty.
            if (!DA.GetDataList(0, strategies))
            {
                return;
            }

            // Select keeps the list order, so strategies [A, B, C] build Intersection([A, B, C]).
            var intersection = new Intersection(strategies.Select(s => s.Value).ToList());
            
            DA.SetData(0, new GH_RayLineStrategy(intersection));
        }

        #endregion

        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Existing definitions refer to the component by this id.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("61D2A6E5-B03E-43E9-8A85-180F2E0E14AF");
        
        #endregion
    }
}
