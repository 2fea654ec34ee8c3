/*
 * Merges a list of ray line strategies into one Union strategy, which the component text says
 * boolean-unions their results. The whole list arrives in one call, and each wrapper is unwrapped
 * to its core strategy in order. The single combined strategy is then output.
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
    public class Union_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        
        #endregion
        
        #region Constructor
        
        public Union_Component() : base("Union", "Union",
            "Boolean union the result of ray line strategies", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access hands every wired strategy over at once, so one Union covers the full
            // list instead of one per item.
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
            
            // A failed list read returns before construction and leaves the output empty.
            if (!DA.GetDataList(0, strategies))
            {
                return;
            }

            // The wired order is kept, so strategies [A, B] become Union([A, B]).
            var union = new Union(strategies.Select(s => s.Value).ToList());
            
            DA.SetData(0, new GH_RayLineStrategy(union));
        }

        #endregion

        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Keep this id fixed so that saved definitions still resolve to this component.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("77FA42BE-A262-4B57-A874-DD7B1D93D31F");
        
        #endregion
    }
}
