/*
 * Grasshopper component that returns the members of a region whose host is a halfedge passing an
 * optional condition. SolveInstance reads the region and replaces a null condition with a
 * TrueCondition. It then queries GetMembersByHost.GetEdgeMembers and outputs the members wrapped
 * as GH_Member goo.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Regions;
using RenraNex.Regions.Utility;

namespace RenraNexGH.Regions.Main
{
    public class
        GetEdgeMembersComponent : STUDIOLicensedComponent
    {
        public GetEdgeMembersComponent()
            : base("Get Edge Members", "EdgeMem", "Get Members based on their host edge", "RenraNex", "04_Regions")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Region_Param(), "Region", "R", "Region", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdge2d>(), "Halfedge Condition", "C",
                "Halfedge Condition", GH_ParamAccess.item);
            
            // Only the condition is optional; without a region SolveInstance stops before
            // producing output.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(),"Members", "M", "Members", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var gh_region = new GH_Region();
            var gh_condition = new GH_Condition<HalfEdge2d>();
            
            // Returns with no output set when the region input yields nothing.
            if (!DA.GetData(0, ref gh_region)) return;
            DA.GetData(1, ref gh_condition);
            
            var inRegion = gh_region.Value;
            // A null condition value is replaced by a TrueCondition before the query.
            var cond = gh_condition.Value ?? new TrueCondition<HalfEdge2d>();
            
            var members = GetMembersByHost.GetEdgeMembers(inRegion, cond);
            
            // Each member is wrapped in its own GH_Member for the list output.
            DA.SetDataList(0, members.Select(m => new GH_Member(m)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("E078A424-D3EC-49F0-839A-EA7EE3ED3FFB");
    }

}
