/*
 * Turns a Rhino interval into a FixedDomain ray line strategy. SolveInstance reads one interval
 * and converts it with the ToStudioDomain extension. It outputs the resulting FixedDomain wrapped
 * as a GH_RayLineStrategy, and the component has no other inputs.
 */
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Linq;

namespace RenraNexGH.Geometry.Rays.Strategies
{
    public class FixedDomain_Component : STUDIOLicensedComponent
    {
        public FixedDomain_Component() : base("Fixed Domain", "Domain", "Generates a line from a domain on the ray", "STUDIO", "Rays")
        {
        }

		public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.secondary;

		protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Domain of the ray line", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Interval.Unset is only a starting value. GetData replaces it, and if the read fails
            // the method returns before the value is used.
            Interval userDomain = Interval.Unset;

            if (!DA.GetData(0, ref userDomain)) return;

			// FixedDomain receives the converted domain, not the Rhino Interval itself.
			FixedDomain output = new FixedDomain(userDomain.ToStudioDomain());

			DA.SetData(0, new GH_RayLineStrategy(output));
        }

		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Saved definitions locate this component by its GUID, so the value must not change.
		/// </summary>
		public override Guid ComponentGuid => new Guid("37DEE202-E4F2-455C-B5FD-F749F6E4B977");
    }
}
