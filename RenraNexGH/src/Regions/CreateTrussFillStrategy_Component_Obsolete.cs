/*
 * Hidden Grasshopper component that builds a TrussFill region strategy from a maximum bay width, a
 * bay gap and a truss member type. The bays follow an Alternate pattern of DownRight and UpRight
 * bays, and the member setup refers to the member type by its id. All three inputs are required,
 * and the solve returns with no output if any is missing.
 */
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;
using RenraNex.Regions.Utility;
using System;

namespace RenraNexGH.Regions
{
    public class CreateTrussFillStrategy_Component_Obsolete : STUDIOLicensedComponent
    {

        public CreateTrussFillStrategy_Component_Obsolete()
        : base("Truss Fill Strategy", "Truss", "Create a truss fill strategy", "RenraNex", "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // W and G default to 36 and 3 when unconnected. The member type has no default, so it
            // must be wired for a strategy to be produced.
            pManager.AddNumberParameter("Max Bay Width", "W", "Maximum width of a truss bay", GH_ParamAccess.item, 36);
            pManager.AddNumberParameter("Bay Gap", "G", "Gap between truss bays", GH_ParamAccess.item, 3);
            pManager.AddParameter(new MemberType_Param(), "Truss Member Type", "MT", "Member Type for truss members", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Truss Fill Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var maxBayWidth = 0.0;
            var bayGap = 0.0;
            GH_MemberType ghMemberType = new GH_MemberType();
            if (!DA.GetData(0, ref maxBayWidth))
                return;

            if (!DA.GetData(1, ref bayGap))
                return;

            if (!DA.GetData(2, ref ghMemberType))
                return;

            // Both bay kinds get the same gap. The third Alternate argument is three times the
            // member type's Height, so a height of 4 gives 12.
            var pattern = new Alternate(new DownRight(bayGap), new UpRight(bayGap), ghMemberType.Value.Height * 3);
            // maxBayWidth is handed to TrussFill unchanged and is not range-checked here, so zero
            // or negative values reach the strategy as given.
            var trussFillStrategy = new TrussFill(maxBayWidth, pattern, new MemberSetup { MemberTypeId = ghMemberType.Value.Id });


            DA.SetData(0, new GH_RegionStrategy(trussFillStrategy));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("48A6848F-BB61-423A-B3B1-557046768038");


    }
}
