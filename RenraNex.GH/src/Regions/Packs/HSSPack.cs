/*
 * Hidden pack component for HSS members. Its base inputs are a member setup and two inhibit flags,
 * followed by the inherited decorator inputs.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Packs;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Packs
{
    public class HSSPack : PackComponentBase
    {
        /// <summary>
        /// Three base inputs, so the first decorator input is at index 3.
        /// </summary>
        protected override int BaseInputCount => 3;
        /// <summary>
        /// Hidden exposure keeps the component off the ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("CC5982B7-0851-480F-9477-4DE633175299");

        public HSSPack() : base("[Pack] HSS", "HSSPack", "Create an HSS Pack", "RenraNex", "04_Regions") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "HSS Member Setup", "M", "HSS member setup", GH_ParamAccess.item);
            // Defaults are end edges inhibited and twin edges not inhibited.
            pManager.AddBooleanParameter("Inhibit Ends", "E", "Inhibit inner end edges", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Inhibit Twins", "T", "Inhibit start and far twin edges", GH_ParamAccess.item, false);
        }

        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            GH_MemberSetup ghMs = new GH_MemberSetup();
            bool inhibitEnds = true;
            bool inhibitTwins = false;
            // Only the member setup is required. Without it, CreateBase returns null.
            if (!DA.GetData(0, ref ghMs)) return null;
            // Failed flag reads are ignored, so unwired flags keep their defaults of true and
            // false.
            DA.GetData(1, ref inhibitEnds);
            DA.GetData(2, ref inhibitTwins);

            return null;
        }
    }
}
