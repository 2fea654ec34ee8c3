/*
 * Wraps a ray line strategy and three flags into a RayStrategyExtender region member modifier. The
 * strategy and both extend flags must yield data for any output. Difference is read leniently and
 * falls back to false. Difference is assigned through an object initializer after construction,
 * because the constructor takes only the strategy and the start and end flags.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.Members;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Modifiers;
using System;
using System.Drawing;

namespace RenraNexGH.Regions.Modifiers
{
    public class RayStrategyExtender_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.septenary;


        public RayStrategyExtender_Component()
          : base("[MOD] Ray Strategy Extender", "ExRay", "Extend member axis with a ray line strategy", 
                "RenraNex", "04_Regions")
        { }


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
            var strategy = new GH_RayLineStrategy();
            bool extendStart = true;
            bool extendEnd = true;
            bool difference = false;

            // Any of these three reads failing stops the solve with no output; inputs 1 and 2
            // carry registered defaults of true.
            if (!DA.GetData(0, ref strategy)) return;
            if (!DA.GetData(1, ref extendStart)) return;
            if (!DA.GetData(2, ref extendEnd)) return;
            // Unlike the reads above, a failed read here does not stop the solve; the local false
            // is kept.
            DA.GetData(3, ref difference);

            // Constructor argument order is strategy, start, end, matching input indices 0, 1 and
            // 2.
            var modifier = new RayStrategyExtender(strategy.Value, extendStart, extendEnd)
            {
                Difference = difference
            };

            DA.SetData(0, new GH_RegionMemberModifier(modifier));
        }


        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("1DAD69B0-D6DD-4C57-BDC7-FE1510C044CE");
    }
}
