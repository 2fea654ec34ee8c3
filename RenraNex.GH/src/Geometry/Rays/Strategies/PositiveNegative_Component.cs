/*
 * Joins two ray line strategies into one NegativePositive strategy. The component text says it
 * unions the positive-direction part of one strategy with the negative-direction part of the
 * other. Each strategy is read as a single item, positive then negative, and a failed read on
 * either returns before construction. The result is output wrapped for the canvas.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.GH.Params;

namespace RenraNex.GH.Geometry.Rays.Strategies
{
    public class PositiveNegative_Component : STUDIOLicensedComponent
    {
        
        #region Properties

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        
        #endregion
        
        #region Constructor
        
        public PositiveNegative_Component() : base("Positive Negative", "PosNeg",
            "Unions everything in the positive direction from one strategy with " +
            "everything in the negative direction of another.", "STUDIO", "Rays")
        {
        }
        
        #endregion
        
        #region Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 supplies the positive side and input 1 the negative side. SolveInstance
            // reads by these indices, so reordering the registrations would swap the roles.
            pManager.AddParameter(new RayLineStrategy_Param(), "Positive Strategy", 
                "P", "Positive Ray Line Strategy", GH_ParamAccess.item);
            pManager.AddParameter(new RayLineStrategy_Param(), "Negative Strategy", 
                "N", "Negative Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", 
                "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These fresh wrappers give GetData somewhere to write, and a successful read replaces
            // their contents.
            GH_RayLineStrategy positive = new GH_RayLineStrategy();
            GH_RayLineStrategy negative = new GH_RayLineStrategy();

            if (!DA.GetData(0, ref positive))
            {
                return;
            }
            
            if (!DA.GetData(1, ref negative))
            {
                return;
            }

            // The positive strategy goes in first and the negative second, matching the input
            // order. Wiring strategy A to P and B to N yields NegativePositive(A, B).
            var negativePositive = new NegativePositive(positive.Value, negative.Value);
            
            DA.SetData(0, new GH_RayLineStrategy(negativePositive));
        }
        
        #endregion

        #region Properties

        protected override System.Drawing.Bitmap Icon => 
            RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// This id identifies the component in saved files and must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => 
            new Guid("566BD850-BD16-441A-AEC3-FCB68AF260FD");
        
        #endregion
    }
}
