/*
 * Grasshopper component that returns the members of a region whose host is a face passing an
 * optional condition, and, if the flag is set, the members on halfedges bordering that face.
 * SolveInstance reads the region, condition and edge flag, and replaces a null condition with a
 * TrueCondition. It then queries GetMembersByHost.GetFaceMembers and outputs the members wrapped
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
    public class GetFaceMembers_Component : STUDIOLicensedComponent
    {
        public GetFaceMembers_Component()
            : base("Get Face Members", "FaceMem", "Get Members based on their host face", "RenraNex", "04_Regions")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Region_Param(), "Region", "R", "Region", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Face2d>(), "Face Condition", "C",
                "Face Condition", GH_ParamAccess.item);
            // Both the condition and the edge flag are optional; only the region is required.
            pManager[1].Optional = true;
            
            pManager.AddBooleanParameter("Include Face Edges", "E","Include members on halfedges that border the face", GH_ParamAccess.item, false);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var gh_region = new GH_Region();
            var gh_condition = new GH_Condition<Face2d>();
            // Matches the registered default of false, so edge members are left out unless the
            // flag is set.
            var includeEdgeMembers = false;
            
            // With no region the method returns before setting any output.
            if (!DA.GetData(0, ref gh_region)) return;
            DA.GetData(1, ref gh_condition);
            DA.GetData(2, ref includeEdgeMembers);
            
            var inRegion = gh_region.Value;
            // A null condition value is replaced by a TrueCondition before the query.
            var cond = gh_condition.Value ?? new TrueCondition<Face2d>();
            
            // The edge flag is passed straight through to GetFaceMembers alongside the region and
            // condition.
            var members = GetMembersByHost.GetFaceMembers(inRegion, cond, includeEdgeMembers);

            DA.SetDataList(0, members.Select(m => new GH_Member(m)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("F8FE9A6D-E148-4674-96C0-A9B5B6890BED");
    }
}
