/*
 * Configures an edge strategy that places members along region half edges, taking an optional
 * member setup and a flag limiting each edge to one member. It plugs into the shared edge strategy
 * base by reporting its input count and building the base strategy from those inputs.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params;
using STUDIO.GH.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Edge;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Edge
{
    public class MemberOnEdge : EdgeStrategyComponentBase
    {
        /// <summary>
        /// Matches the two inputs registered in RegisterInputParams below.
        /// </summary>
        protected override int BaseInputCount => 2;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("47AC6746-37CA-4EFC-B9E4-4DB66F02B8BD");

        public MemberOnEdge() : base("[Edge] Member On Edge", "EdgeMem", "Creates members on region half edges", "RenraNex", "04_Regions") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup", GH_ParamAccess.item);
            // Defaults to true, so only one member per edge is allowed unless switched off.
            pManager.AddBooleanParameter("One Member Per Edge", "E", "Only allow one member per edge", GH_ParamAccess.item, true);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }

        protected override IEdgeStrategy CreateBase(IGH_DataAccess DA)
        {
            GH_MemberSetup setup = new GH_MemberSetup();
            bool onePerEdge = true;

            // Both inputs are optional, so read failures are ignored and the defaults above stay.
            DA.GetData(0, ref setup);
            DA.GetData(1, ref onePerEdge);

            // Full qualification is needed because inside this class the bare name MemberOnEdge
            // means the component itself; a missing setup falls back to a new default MemberSetup.
            return new RenraNex.Regions.Strategies.Edge.MemberOnEdge(setup.Value ?? new RenraNex.Regions.Utility.MemberSetup()) { OneMemberPerEdge = onePerEdge };
        }
    }
}
