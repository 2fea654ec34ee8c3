/*
 * Pack component that builds a StackedMembersPack from a list of member setups and a gap between
 * them. The base class then applies decorators wired after its two inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Packs;
using RenraNex.Regions.Utility;

namespace RenraNexGH.Regions.Packs
{
    public class StackedMembersPack : PackComponentBase
    {
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("C0D9A4AB-958E-4FBC-9470-BBDF0F822564");
        public StackedMembersPack() : base("[Pack] Stacked Members", "Stack", 
            "Create a Stacked Members Pack", "RenraNex", "04_Regions") {}
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access means every connected setup is passed on, in input order.
            pManager.AddParameter(new MemberSetup_Param(), "Member Setups", "M", "Member Setups", GH_ParamAccess.list);
            pManager.AddNumberParameter("Gap", "G", "Gap between members", GH_ParamAccess.item, 0);
            pManager[1].Optional = true;
        }
        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            List<GH_MemberSetup> ghSetups = new List<GH_MemberSetup>();
            // The gap stays 0 when its optional input is unset, matching the registered default.
            double gap = 0;

            // A missing or empty setup list returns null, so no pack is built.
            if (!DA.GetDataList(0, ghSetups)) return null;
            DA.GetData(1, ref gap);
            // Each goo is unwrapped and its value is passed on as-is, with no default setup
            // substituted as in the single-setup packs.
            var setups = ghSetups.Select(x => x.Value).ToList();
            return new RenraNex.Regions.Strategies.Packs.StackedMembersPack(setups, gap);
        }
    }
}
