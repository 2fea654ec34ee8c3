/*
 * Joins two ray line strategies into one NegativePositive strategy, taking one input for the
 * positive direction and one for the negative. SolveInstance requires both inputs and unwraps each
 * goo's Value. It passes the positive strategy first and the negative second, and outputs the
 * result wrapped in a GH_RayLineStrategy.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Linq;

namespace RenraNexGH.Geometry.Rays.Strategies
{
    public class PositiveNegative_Component : STUDIOLicensedComponent
    {
        public PositiveNegative_Component() : base("Positive Negative", "PosNeg", "Unions everything in the positive direction from one strategy with everything in the negative direction of another.", "STUDIO", "Rays")
        {
        }

		public override GH_Exposure Exposure => GH_Exposure.tertiary;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Positive Strategy", "P", "Positive Ray Line Strategy", GH_ParamAccess.item);
            // This input is registered second, so the negative strategy is read from index 1.
            pManager.AddParameter(new RayLineStrategy_Param(), "Negative Strategy", "N", "Negative Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
			GH_RayLineStrategy positiveStrategyGoo = new GH_RayLineStrategy();
			GH_RayLineStrategy negativeStrategyGoo = new GH_RayLineStrategy();

			if (!DA.GetData(0, ref positiveStrategyGoo)) return;
			// Both inputs are required item inputs with no defaults, so a missing strategy on
			// either one ends the solve with no output.
			if (!DA.GetData(1, ref negativeStrategyGoo)) return;

			// Argument order matters here. The first slot gets the P input and the second gets the
			// N input, so swapping these two variables would feed each strategy into the other's
			// slot.
			NegativePositive output = new NegativePositive(positiveStrategyGoo.Value, negativeStrategyGoo.Value);

			DA.SetData(0, new GH_RayLineStrategy(output));
		}

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new Guid("566BD850-BD16-441A-AEC3-FCB68AF260FD");
    }
}
