/*
 * Pack component that builds a BoxPack from a required member setup and an optional depth
 * override. PackComponentBase then wraps the result with any edge and face decorators wired after
 * these two inputs.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Packs;
using RenraNex.Regions.Utility;

namespace RenraNexGH.Regions.Packs
{
    public class BoxPack : PackComponentBase
    {
        /// <summary>
        /// There are two base inputs, setup and depth, so the decorator inputs that the base class
        /// creates begin at parameter index 2.
        /// </summary>
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("DDDA5714-E1ED-4168-8AE4-85DA3A9FB617");
        public BoxPack() : base("[Pack] Box", "Box", "Create a Box Pack", "RenraNex", "04_Regions") {}
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Vertical (strong axis / web) member setup", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "D", "Optional override of box depth", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            GH_MemberSetup ghSetup = new GH_MemberSetup();
            // Depth is nullable so that an unset Depth input stays null, meaning no override,
            // rather than becoming a depth of zero.
            double? depth;
            depth = null;

            // A missing setup returns null, so no pack is built. A setup whose value is null falls
            // back to a default MemberSetup instead.
            if (!DA.GetData(0, ref ghSetup)) return null;
            DA.GetData(1, ref depth);
            var setup = ghSetup.Value ?? new MemberSetup();
            return new RenraNex.Regions.Strategies.Packs.BoxPack(setup) { Depth = depth };
        }
    }
}
