/*
 * Hidden pack component that registers an HSS member setup and two switches, one for inhibiting
 * inner end edges and one for start and far twin edges, then reads them in CreateBase. The
 * decorator inputs from PackComponentBase follow these three base inputs.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Regions.Strategies.Packs;
using RenraNex.Regions.Strategies.Packs.Decorators;

namespace RenraNexGH.Regions.Packs
{
    public class HSSPack : PackComponentBase
    {
        /// <summary>
        /// The three base inputs are setup, ends and twins, so decorator slot 0 is at parameter
        /// index 3.
        /// </summary>
        protected override int BaseInputCount => 3;
        /// <summary>
        /// hidden keeps the component off the ribbon tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("CC5982B7-0851-480F-9477-4DE633175299");
        public HSSPack() : base("[Pack] HSS", "HSSPack", "Create an HSS Pack", "RenraNex", "04_Regions") {}
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "HSS Member Setup", "M", "HSS member setup", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Inhibit Ends", "E", "Inhibit inner end edges", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Inhibit Twins", "T", "Inhibit start and far twin edges", GH_ParamAccess.item, false);
        }
        protected override IPack CreateBase(IGH_DataAccess DA)
        {
            GH_MemberSetup ghSetup = new GH_MemberSetup();
            // These local defaults mirror the registered ones: end edges inhibited, twin edges
            // not.
            bool end = true;
            bool twins = false;

            // A missing setup ends the method before the switches are read.
            if (!DA.GetData(0, ref ghSetup)) return null;
            DA.GetData(1, ref end);
            DA.GetData(2, ref twins);
            return null;
        }
    }
}
