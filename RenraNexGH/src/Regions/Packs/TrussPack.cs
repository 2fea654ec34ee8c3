/*
 * Pack component that turns a region strategy into a TrussPack, accepting it only when it is a
 * TrussFill. It also takes an optional header height that defaults to 12.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Packs;

namespace RenraNexGH.Regions.Packs
{
    public class TrussPack : PackComponentBase
    {
        /// <summary>
        /// There are two base inputs, height and truss strategy, so decorator slot 0 is at
        /// parameter index 2.
        /// </summary>
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("BF15690A-6BEC-46E8-ADDE-5F804901C31D");
        public TrussPack() : base("[Pack] Truss", "TrussPack", "Create a Truss Pack", "RenraNex", 
            "04_Regions") {}
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Height", "H", "Header Height", GH_ParamAccess.item, 12);
            pManager.AddParameter(new RegionStrategy_Param(), "Truss Strategy", "T", "Truss Strategy", GH_ParamAccess.item);
            // Only the height is optional; the truss strategy at index 1 must be supplied.
            pManager[0].Optional = true;
        }
        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            double height = 12;
            GH_RegionStrategy ghStrat = new GH_RegionStrategy();

            // An unset height leaves 12 in place.
            DA.GetData(0, ref height);
            if (!DA.GetData(1, ref ghStrat)) return null;
            // The input accepts any region strategy, so this check narrows it. Anything other than
            // a TrussFill, such as a MembersOnRays strategy, raises an error on the component and
            // produces no pack.
            if(!(ghStrat.Value is TrussFill fill))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Strategy must be a truss strategy");
                return null;
            }

            return new RenraNex.Regions.Strategies.Packs.TrussPack(fill, height);
        }
    }
}
