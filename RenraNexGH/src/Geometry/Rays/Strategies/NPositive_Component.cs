/*
 * Builds an XPositive ray line strategy from a count of intersections in the positive ray
 * direction and a flag for including the origin. SolveInstance reads both values and passes them
 * to XPositive in that order. It then outputs the wrapped strategy.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Geometry.Rays.Strategies
{
    public class NPositive_Component : STUDIOLicensedComponent
    {
        public NPositive_Component() : base("N Positive", "NPos", "Generated line includes n intersections in the positive ray direction", "STUDIO", "Rays")
        {
        }

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of 1 lets the component solve unconnected with a count of one.
            pManager.AddIntegerParameter("Number to Keep", "N", "Number of positive intersections to include", GH_ParamAccess.item, 1);
            // Defaults to false, so an unconnected input passes false as the origin flag.
            pManager.AddBooleanParameter("Include Origin", "O", "Include origin in the generated line", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int numberToKeep = 1;
            bool includeOrigin = false;

            // No range check is made, so a zero or negative count goes to XPositive unchanged.
            if (!DA.GetData(0, ref numberToKeep)) return;
            if (!DA.GetData(1, ref includeOrigin)) return;

            // The N input becomes XPositive's first argument and the origin flag its second.
            XPositive output = new XPositive(numberToKeep, includeOrigin);

            DA.SetData(0, new GH_RayLineStrategy(output));
        }

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new Guid("9C8420F3-17CF-4A92-8691-4737565E1754");
    }
}
