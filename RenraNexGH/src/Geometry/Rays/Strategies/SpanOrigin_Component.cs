/*
 * Emits a SpanOrigin ray line strategy, which is built without any settings.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Linq;

namespace RenraNexGH.Geometry.Rays.Strategies
{
    public class SpanOrigin_Component : STUDIOLicensedComponent
    {
        public SpanOrigin_Component() : base("Span Origin", "Span", "Generated line goes from first negative to first positive", "STUDIO", "Rays")
        {
        }

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		/// <summary>
		/// No inputs are registered, so SolveInstance has nothing to read and runs once per
		/// solution.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
			// A new SpanOrigin is created on every solve rather than shared between solutions.
			SpanOrigin output = new SpanOrigin();
			
			DA.SetData(0, new GH_RayLineStrategy(output));
        }

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Saved definitions refer to this component by its GUID, so it has to stay fixed.
		/// </summary>
		public override Guid ComponentGuid => new Guid("B2B89908-82F5-4B2E-A09D-075C0FC40FD2");
    }
}
