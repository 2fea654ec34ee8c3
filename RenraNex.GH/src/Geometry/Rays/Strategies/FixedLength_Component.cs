/*
 * Produces a FixedLength ray line strategy from a length and a stop-at-intersection flag. Both
 * inputs carry defaults, so the component yields FixedLength(5, false) even when nothing is wired.
 * SolveInstance reads each value in turn, returns early if either read fails, and otherwise
 * outputs the wrapped strategy.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.Rays.Strategies
{
    public class FixedLength_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        
        #endregion
        
        #region Constructor
        
        public FixedLength_Component() : base("Fixed Length", "Length",
            "Generates a line of a fixed length", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of 5 registered here is what an unwired input supplies. It matches the
            // local initial value in SolveInstance, but the two are independent, so changing one
            // does not change the other.
            pManager.AddNumberParameter("Length", "L", "Length of generated line", 
                GH_ParamAccess.item, 5);
            // With the default of false, the flag stays off unless the user sets it.
            pManager.AddBooleanParameter("Stop at Intersection", "S", 
                "Whether to stop if an intersection happens before the set length", 
                GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", 
                "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // GetData overwrites these values. They matter only if a read fails, and in that case
            // the method returns before using them.
            double length = 5.0;
            bool stopAtIntersection = false;
            
            if (!DA.GetData(0, ref length))
            {
                return;
            }
            
            if (!DA.GetData(1, ref stopAtIntersection))
            {
                return;
            }

            // The values pass through unchanged. For example, a length of 2.5 with the flag set
            // gives FixedLength(2.5, true).
            var rayLineStrategy = new FixedLength(length, stopAtIntersection);
            
            DA.SetData(0, new GH_RayLineStrategy(rayLineStrategy));
        }
        
        #endregion
        
        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper matches saved components by this id.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("8FF4D874-CB2C-481B-BBD9-A58474ED6262");
        
        #endregion
    }
}
