/*
 * Outputs a SpanOrigin ray line strategy, which the component text describes as a line from the
 * first negative to the first positive intersection. The strategy takes no settings, so the
 * component has no inputs and each solution outputs a new instance.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.Rays.Strategies
{
    public class SpanOrigin_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        #endregion
        
        #region Constructor
        
        public SpanOrigin_Component() : base("Span Origin", "Span",
            "Generated line goes from first negative to first positive", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods

        /// <summary>
        /// No inputs are registered because SpanOrigin is constructed without arguments.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", 
                "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A new SpanOrigin is created on every solve rather than shared between solves.
            var spanOrigin = new SpanOrigin();
            
            DA.SetData(0, new GH_RayLineStrategy(spanOrigin));
        }

        #endregion

        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper relies on this id to reload the component from saved definitions.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("B2B89908-82F5-4B2E-A09D-075C0FC40FD2");
        
        #endregion
    }
}
