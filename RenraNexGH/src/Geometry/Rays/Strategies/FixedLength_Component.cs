/*
 * Produces a FixedLength ray line strategy from a length and a flag for stopping at an
 * intersection that comes before that length. SolveInstance reads both values and passes them to
 * FixedLength in that order. It then outputs the wrapped strategy.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Geometry.Rays.Strategies
{
    public class FixedLength_Component : STUDIOLicensedComponent
    {
        public FixedLength_Component() : base("Fixed Length", "Length", "Generates a line of a fixed length", "STUDIO", "Rays")
        {
        }

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of 5 lets this input yield a value when unconnected, so the solve
            // proceeds with length 5 unless the user supplies another.
            pManager.AddNumberParameter("Length", "L", "Length of generated line", GH_ParamAccess.item, 5);
			// Defaults to false, so an unconnected input passes false to FixedLength.
			pManager.AddBooleanParameter("Stop at Intersection", "S", "Whether to stop if an intersection happens before the set length", GH_ParamAccess.item, false);
		}

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double length = 5;
			bool stopAtIntersection = false;

			// A failed read on either input ends the solve with no output. No range check is made
			// here, so a zero or negative length reaches FixedLength unchanged.
			if (!DA.GetData(0, ref length)) return;
			if (!DA.GetData(1, ref stopAtIntersection)) return;

			FixedLength output = new FixedLength(length, stopAtIntersection);

			DA.SetData(0, new GH_RayLineStrategy(output));
        }

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new Guid("8FF4D874-CB2C-481B-BBD9-A58474ED6262");
    }
}
