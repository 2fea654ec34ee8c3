/*
 * Builds a Difference ray line strategy from one base strategy and a list of subtractor
 * strategies. SolveInstance unwraps the base goo and every subtractor goo to their Value. It then
 * passes them to the Difference constructor with the base first and the list second. The result is
 * output wrapped in a new GH_RayLineStrategy.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Geometry.Rays.Strategies
{
    public class Difference_Component : STUDIOLicensedComponent
    {
        public Difference_Component() : base("Difference", "Difference", "Boolean difference the result of ray line strategies", "STUDIO", "Rays")
        {
        }

		public override GH_Exposure Exposure => GH_Exposure.tertiary;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Base Strategy", "B", "Ray Line Strategy to use as base", GH_ParamAccess.item);
			// List access delivers the whole subtractor list to a single SolveInstance call
			// instead of one call per item.
			pManager.AddParameter(new RayLineStrategy_Param(), "Subtractor Strategies", "S", "Ray Line Strategies to use as subtractors", GH_ParamAccess.list);
		}

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
			GH_RayLineStrategy baseStrategyGoo = new GH_RayLineStrategy();
			List<GH_RayLineStrategy> subtractorGoos = new List<GH_RayLineStrategy>();

			if (!DA.GetData(0, ref baseStrategyGoo)) return;
			// Both inputs are required. If either read fails, the solve stops before a Difference
			// is built and nothing is output.
			if (!DA.GetDataList(1, subtractorGoos)) return;

			// Select keeps the input order of the subtractors. ToList gives Difference a concrete
			// list rather than a deferred query over the goo list.
			Difference difference = new Difference(baseStrategyGoo.Value, subtractorGoos.Select(s => s.Value).ToList());

			DA.SetData(0, new GH_RayLineStrategy(difference));
		}

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new Guid("F2B1C2BC-1A5D-461E-8DE9-7C9771172562");
    }
}
