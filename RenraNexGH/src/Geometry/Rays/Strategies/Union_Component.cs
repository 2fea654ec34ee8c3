/*
 * Merges a list of ray line strategies into one Union strategy. SolveInstance receives the whole
 * list and unwraps each goo to its Value in input order. It passes that list to the Union
 * constructor and outputs the result as a GH_RayLineStrategy.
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
    public class Union_Component : STUDIOLicensedComponent
    {
        public Union_Component() : base("Union", "Union", "Boolean union the result of ray line strategies", "STUDIO", "Rays")
        {
		}

		public override GH_Exposure Exposure => GH_Exposure.tertiary;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access delivers every connected strategy to one solve, so they all end up in
            // one Union.
            pManager.AddParameter(new RayLineStrategy_Param(), "Strategies", "S", "Ray Line Strategies", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
			List<GH_RayLineStrategy> gooInputs = new List<GH_RayLineStrategy>();

			// If the list read fails, the solve ends before a Union is built.
			if (!DA.GetDataList(0, gooInputs)) return;

			// ToList hands Union a concrete list of the unwrapped strategies.
			Union union = new Union(gooInputs.Select(s => s.Value).ToList());

			DA.SetData(0, new GH_RayLineStrategy(union));
		}

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new Guid("77FA42BE-A262-4B57-A874-DD7B1D93D31F");
    }
}
