/*
 * Turns a Rhino interval into a FixedDomain ray line strategy, which the component text says
 * generates a line from that domain on the ray. The single interval input is read and converted by
 * the ToStudioDomain extension into the core library's domain type. The resulting strategy is then
 * output wrapped for the canvas.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Geometry.Rays.Strategies
{
    public class FixedDomain_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        #endregion
        
        #region Constructor
        
        public FixedDomain_Component() : base("Fixed Domain", "Domain",
            "Generates a line from a domain on the ray", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods
        
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // No default is given, so the input must be wired or set for the component to produce
            // a strategy.
            pManager.AddIntervalParameter("Domain", "D", "Domain of the ray line", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", 
                "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Interval.Unset is only the initial value. It never reaches FixedDomain, because a
            // failed read returns first and a successful read replaces it.
            Interval domain = Interval.Unset;
            
            if (!DA.GetData(0, ref domain))
            {
                return;
            }

            // The conversion happens here because FixedDomain lives in the core library and takes
            // its own domain type rather than RhinoCommon's Interval.
            var rayLineStrategy = new FixedDomain(domain.ToStudioDomain());
            
            DA.SetData(0, new GH_RayLineStrategy(rayLineStrategy));
        }
        
        #endregion
        
        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions locate the component by this id, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("37DEE202-E4F2-455C-B5FD-F749F6E4B977");
        
        #endregion
    }
}
