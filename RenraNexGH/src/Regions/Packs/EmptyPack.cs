/*
 * Pack component that builds an EmptyPack from a single height input. The height defaults to 12,
 * both in the registered parameter and in the local fallback.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Packs;

namespace RenraNexGH.Regions.Packs
{
    public class EmptyPack : PackComponentBase
    {
        /// <summary>
        /// With one base input, the decorator inputs begin at parameter index 1.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("FE0269A8-DE9B-4E9E-9EEF-462F12435806");
        public EmptyPack() : base("[Pack] Empty", "EmptyPack", "Create an Empty Pack", "RenraNex", 
            "04_Regions") {}
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Height", "H", "Header Height", GH_ParamAccess.item, 12);
        }
        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            double height;
            height = 12;
            // The read result is ignored: with no data the height stays 12, so a pack is returned
            // every time.
            DA.GetData(0, ref height);
            return new RenraNex.Regions.Strategies.Packs.EmptyPack(height);
        }
    }
}
