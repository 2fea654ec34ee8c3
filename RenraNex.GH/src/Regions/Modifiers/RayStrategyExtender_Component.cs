/*
 * Wraps a ray line strategy in a RayStrategyExtender member modifier and outputs it as
 * GH_RegionMemberModifier. The modifier can extend at the start, the end or both. When Difference
 * is true it may also shrink the member axis. Septenary exposure places it in the seventh group of
 * the 04_Regions panel, apart from the primary region components.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Modifiers;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Modifiers
{
    public class RayStrategyExtender_Component : STUDIOLicensedComponent
    {
        public RayStrategyExtender_Component() : base("[MOD] Ray Strategy Extender", "ExRay", "Extend member axis with a ray line strategy","RenraNex", "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
            pManager.AddBooleanParameter("At Start", "S", "Extend at start", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("At End", "E", "Extend at end", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Difference", "D", "If set to true, allows shrinking the member axis", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RayLineStrategy ghRayLineStrategy = new GH_RayLineStrategy();

            bool atStart = true;
            bool atEnd = true;
            bool difference = false;

            // The strategy and both extend flags are required. Because the flags default to true
            // when unconnected, these returns happen only when an input carries no item, and then
            // no modifier is output.
            if (!DA.GetData(0, ref ghRayLineStrategy)) return;
            if (!DA.GetData(1, ref atStart)) return;
            if (!DA.GetData(2, ref atEnd)) return;
            DA.GetData(3, ref difference);

            var rayStrategy = ghRayLineStrategy.Value;

            RayStrategyExtender extender = new RayStrategyExtender(rayStrategy, atStart, atEnd);
            // Difference is set after construction because the constructor takes only the strategy
            // and the two flags. It stays false when its input is unconnected.
            extender.Difference = difference;
            var ghExtender = new GH_RegionMemberModifier(extender);
            DA.SetData(0, ghExtender);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("1DAD69B0-D6DD-4C57-BDC7-FE1510C044CE");
    }
}
