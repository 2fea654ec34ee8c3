/*
 * Builds an XPositive ray line strategy from a count and an include-origin flag. The component
 * text describes the resulting line as covering n intersections in the positive ray direction.
 * SolveInstance reads the count, then the flag, and returns early if either read fails. Otherwise
 * it outputs the wrapped strategy.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.Rays.Strategies
{
    public class NPositive_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        #endregion
        
        #region Constructor
        
        public NPositive_Component() : base("N Positive", "NPos",
            "Generated line includes n intersections in the positive ray direction", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // With the default of 1, only one positive intersection is requested when the input is
            // unwired.
            pManager.AddIntegerParameter("Number to Keep", "N", 
                "Number of positive intersections to include", 
                GH_ParamAccess.item, 1);
            // With the default of false, the origin is left out of the line unless the user sets
            // the flag.
            pManager.AddBooleanParameter("Include Origin", "O", "Include origin in the generated line", 
                GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", 
                "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The reads below overwrite these values. If a read fails, the method returns before
            // using them.
            int numberToKeep = 1;
            bool includeOrigin = false;
            
            if (!DA.GetData(0, ref numberToKeep))
            {
                return;
            }
            
            if (!DA.GetData(1, ref includeOrigin))
            {
                return;
            }

            // The values pass through unchanged, so N = 3 with the origin included gives
            // XPositive(3, true). The count is not range-checked here, so whatever integer arrives
            // goes straight to XPositive.
            var xPositive = new XPositive(numberToKeep, includeOrigin);
            
            DA.SetData(0, new GH_RayLineStrategy(xPositive));
        }

        #endregion

        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions find this component through its id.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("9C8420F3-17CF-4A92-8691-4737565E1754");
        
        #endregion
    }
}
