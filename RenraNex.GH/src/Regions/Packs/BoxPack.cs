/*
 * Box pack component. Its base inputs are a member setup and an optional depth, and CreateBase
 * builds a core BoxPack from them. The inherited PackComponentBase then adds the edge and face
 * decorator inputs after these two and wraps the result.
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
    public class BoxPack : PackComponentBase
    {
        /// <summary>
        /// Two base inputs, so the decorator inputs start at index 2.
        /// </summary>
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("DDDA5714-E1ED-4168-8AE4-85DA3A9FB617");

        public BoxPack() : base("[Pack] Box", "Box", "Create a Box Pack", "RenraNex", "04_Regions") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Vertical (strong axis / web) member setup", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "D", "Optional override of box depth", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            GH_MemberSetup ghMs = new GH_MemberSetup();
            // Nullable, so an unwired Depth leaves the pack's depth unset instead of becoming
            // zero.
            double? depth = null;
            // The member setup is required. Without it, CreateBase returns null and no pack is
            // built.
            if (!DA.GetData(0, ref ghMs)) return null;
            DA.GetData(1, ref depth);

            // A null member setup value falls back to a default MemberSetup, so only a missing
            // input stops the build.
            return new RenraNex.Regions.Strategies.Packs.BoxPack(ghMs.Value ?? new RenraNex.Regions.Utility.MemberSetup())
            {
                Depth = depth
            };
        }
    }
}
