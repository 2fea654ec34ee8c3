/*
 * Pack component that builds a TrussPack from a header height and a region strategy. It accepts
 * the strategy only when it is a TrussFill, and the inherited base then applies any decorator
 * inputs.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Packs;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Packs
{
    public class TrussPack : PackComponentBase
    {
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("BF15690A-6BEC-46E8-ADDE-5F804901C31D");

        public TrussPack() : base("[Pack] Truss", "TrussPack", "Create a Truss Pack", "RenraNex", "04_Regions") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Height", "H", "Header Height", GH_ParamAccess.item, 12);
            pManager.AddParameter(new RegionStrategy_Param(), "Truss Strategy", "T", "Truss Strategy", GH_ParamAccess.item);
            // Only the height is optional. The truss strategy input is required.
            pManager[0].Optional = true;
        }

        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            double height = 12;
            GH_RegionStrategy ghTrussStrategy = new GH_RegionStrategy();
            // Read first with any failure ignored, so height falls back to 12.
            DA.GetData(0, ref height);
            if (!DA.GetData(1, ref ghTrussStrategy)) return null;

            // The input parameter accepts any region strategy, so the type is checked here. Any
            // other strategy reports an error and yields no pack.
            if(!(ghTrussStrategy.Value is TrussFill trussFill))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Strategy must be a truss strategy");
                return null;
            }

            // The checked TrussFill and the height become the core pack, which the base class then
            // decorates.
            return new RenraNex.Regions.Strategies.Packs.TrussPack(trussFill, height);
        }
    }
}
