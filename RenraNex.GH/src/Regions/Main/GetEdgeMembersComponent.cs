/*
 * Lists the members of a region that GetMembersByHost.GetEdgeMembers selects for halfedges
 * matching a condition. The region input is required. The halfedge condition is optional and is
 * replaced by a TrueCondition when absent. Each returned member is wrapped as GH_Member for the
 * list output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Regions.Utility;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Regions.Main
{
    public class GetEdgeMembersComponent : STUDIOLicensedComponent
    {
        public GetEdgeMembersComponent() : base("Get Edge Members", "EdgeMem", "Get Members based on their host edge","RenraNex","04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Region_Param(), "Region", "R", "Region", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdge2d>(), "Halfedge Condition", "C", "Halfedge Condition", GH_ParamAccess.item);

            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Region ghRegion = new GH_Region();
            GH_Condition<HalfEdge2d> ghCondition = new GH_Condition<HalfEdge2d>();

            if (!DA.GetData(0,ref ghRegion)) return;
            // When the condition input is unconnected, ghCondition keeps the instance created
            // above, so reading Value below does not go through a null wrapper.
            DA.GetData(1,ref ghCondition);

            var region = ghRegion.Value;
            var hecond = ghCondition.Value;

            // Substituting TrueCondition means GetEdgeMembers is always called with a non-null
            // condition.
            if (hecond == null) hecond = new TrueCondition<HalfEdge2d>();

            var members = GetMembersByHost.GetEdgeMembers(region, hecond);

            // An empty result from GetEdgeMembers produces an empty list output.
            DA.SetDataList(0, members.Select(m=>new GH_Member(m)));

        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E078A424-D3EC-49F0-839A-EA7EE3ED3FFB");
    }
}
