/*
 * Decorates an incoming pack so that a member is also placed on the twin of its far side.
 * SolveInstance requires the pack, takes an optional member setup (or a new MemberSetup when its
 * value is null), and builds a MemberOnEdge from it. That edge strategy and the pack are passed to
 * SideBTwinMember, and the decorated pack is output in place of the original.
 */
using Grasshopper.Kernel;
using RenraNex.Members;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params;
using RenraNex.Regions;
using STUDIO.GH.Components;
using System.Drawing;
using System;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Regions.Utility;

namespace RenraNexGH.Regions.Packs
{
    public class FarSideTwinMember : STUDIOLicensedComponent
    {
        public FarSideTwinMember()
        : base("Far Side Twin Member", "FarTwin", "Adds a member to the twin of the far side of a pack", "RenraNex", "04_Regions") { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
            pManager.AddParameter(new MemberSetup_Param(), "Far Side Twin Member Builder", "M", "Far Side Twin Member Builder", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var wrappedPack = new GH_Pack();
            var wrappedTwinBuilder = new GH_MemberSetup();

            // Without a pack there is nothing to decorate, so the solve ends with no output.
            if (!DA.GetData(0, ref wrappedPack))
            {
                return;
            }
            DA.GetData(1, ref wrappedTwinBuilder);

            // The setup input is optional, so a null value falls back to a default MemberSetup.
            var twinBuilder = wrappedTwinBuilder.Value ?? new MemberSetup();

            // OneMemberPerEdge is set to false so the twin member may share an edge that already
            // holds a member.
            var packOption = new RenraNex.Regions.Strategies.Packs.Decorators.SideBTwinMember(wrappedPack.Value, new MemberOnEdge(twinBuilder) { OneMemberPerEdge = false });
            DA.SetData(0, new GH_Pack(packOption));
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("4EEEB6D0-5E74-4CB8-B2D1-4A49923C9F3B");
    }
}
