/*
 * Pack component with a single header-height input that builds an EmptyPack. The inherited base
 * adds the decorator inputs after it and applies them.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Packs;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Packs
{
    public class EmptyPack : PackComponentBase
    {
        /// <summary>
        /// One base input, so the decorator inputs begin at index 1.
        /// </summary>
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("FE0269A8-DE9B-4E9E-9EEF-462F12435806");

        public EmptyPack() : base("[Pack] Empty", "EmptyPack", "Create an Empty Pack", "RenraNex", "04_Regions") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Height", "H", "Header Height", GH_ParamAccess.item, 12);
        }

        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            double height = 12;
            // The result is ignored. With no data, height stays at 12, the same as the registered
            // default.
            DA.GetData(0, ref height);

            return new RenraNex.Regions.Strategies.Packs.EmptyPack(height);
        }
    }
}
