/*
 * Pack component that stacks several member setups with a gap between them. Its two base inputs
 * are the setup list and the gap, and the inherited base adds and applies the decorator inputs.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Packs;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Regions.Packs
{
    public class StackedMembersPack : PackComponentBase
    {
        /// <summary>
        /// Two base inputs, so the decorator inputs start at index 2.
        /// </summary>
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("C0D9A4AB-958E-4FBC-9470-BBDF0F822564");

        public StackedMembersPack() : base("[Pack] Stacked Members", "Stack", "Create a Stacked Members Pack", "RenraNex", "04_Regions") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setups", "M", "Member Setups", GH_ParamAccess.list);
            pManager.AddNumberParameter("Gap", "G", "Gap between members", GH_ParamAccess.item, 0);
            pManager[1].Optional = true;
        }

        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            List<GH_MemberSetup> ghMss = new List<GH_MemberSetup>();
            double gap = 0;
            // The member setup list is required. Without it, no base pack is made.
            if (!DA.GetDataList(0, ghMss)) return null;
            // Gap is optional and stays 0 when unwired.
            DA.GetData(1, ref gap);

            // Setups are unwrapped in input order. Unlike BoxPack, a null setup value is passed on
            // without a default replacement.
            return new RenraNex.Regions.Strategies.Packs.StackedMembersPack(ghMss.Select(x => x.Value).ToList(), gap);
        }
    }
}
