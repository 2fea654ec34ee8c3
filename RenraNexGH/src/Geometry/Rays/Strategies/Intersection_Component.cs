/*
 * Combines any number of ray line strategies into one Intersection strategy. The single list input
 * is unwrapped goo by goo to its Value. The whole list goes to the Intersection constructor, and
 * the result is output wrapped in a new GH_RayLineStrategy.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Geometry.Rays.Strategies
{
    public class Intersection_Component : STUDIOLicensedComponent
    {
        public Intersection_Component() : base("Intersection", "Intersection", "Boolean intersect the result of ray line strategies", "STUDIO", "Rays")
        {
        }

		public override GH_Exposure Exposure => GH_Exposure.tertiary;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access gives one SolveInstance call for the whole list, so every connected
            // strategy reaches the same Intersection.
            pManager.AddParameter(new RayLineStrategy_Param(), "Strategies", "S", "Ray Line Strategies", GH_ParamAccess.list);
		}

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
			List<GH_RayLineStrategy> gooInputs = new List<GH_RayLineStrategy>();

			// If the list read fails, the solve ends and nothing is output.
			if (!DA.GetDataList(0, gooInputs)) return;

			// Strategies are unwrapped in the order they were received, and that order is kept in
			// the list handed to Intersection.
			Intersection intersection = new Intersection(gooInputs.Select(s => s.Value).ToList());

			DA.SetData(0, new GH_RayLineStrategy(intersection));
		}

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new Guid("61D2A6E5-B03E-43E9-8A85-180F2E0E14AF");
    }
}
