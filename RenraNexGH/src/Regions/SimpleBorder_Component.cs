/*
 * Builds a region strategy that places members along the region's edges, using MemberOnEdge with a
 * fresh MemberSetup. Both inputs are optional: a member type id goes into the setup only when one
 * arrives, and a flag picks one member per edge instead of one per half edge.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Regions.Utility;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Regions
{

    public class SimpleBorder_Component : STUDIOLicensedComponent
    {


        public SimpleBorder_Component() : base("Simple Border Strategy", "Border", "Creates a border of members facing in", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "Optional member type for members", GH_ParamAccess.item);
            // Because both inputs are optional, the component still outputs a strategy when
            // nothing is connected.
            pManager[0].Optional = true;
            pManager.AddBooleanParameter("Only One Member Per Edge", "O", "Whether to only have one member per edge (instead of one member per half edge).", GH_ParamAccess.item, false);
            pManager[1].Optional = true;

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var mt = new GH_MemberType();
            bool oneMemberPerEdge = false;
            // The return value is ignored, so an unconnected input leaves mt as the empty wrapper
            // created above; the null check below covers this.
            DA.GetData(0, ref mt);
            DA.GetData(1, ref oneMemberPerEdge);

            // A new MemberSetup is made on each solve, so strategies from separate solves share no
            // setup object.
            var strategy = new MemberOnEdge(new MemberSetup())
            {
                OneMemberPerEdge = oneMemberPerEdge
            };
            // With no member type, MemberTypeId keeps whatever the new MemberSetup starts with.
            if(mt.Value != null)
                strategy.MemberSetup.MemberTypeId = mt.Value.Id;
            DA.SetData(0, new GH_RegionStrategy(strategy));

        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("84B2AD4B-3ADE-4881-836F-1724D1FF4E5A");
    }
}
