/*
 * Lists the members of a region that GetMembersByHost.GetFaceMembers selects for faces matching a
 * condition. It can also include members on the halfedges that border those faces. Only the region
 * is required: a missing face condition becomes a TrueCondition and the edge flag defaults to
 * false. Each returned member is wrapped as GH_Member.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using RenraNex.Regions.Utility;
using System.Linq;

namespace RenraNex.GH.Regions.Main
{
    public class GetFaceMembers_Component : STUDIOLicensedComponent
    {
        public GetFaceMembers_Component() : base("Get Face Members", "FaceMem", "Get Members based on their host face","RenraNex","04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Region_Param(), "Region", "R", "Region", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Face2d >(), "Face Condition", "C", "Face Condition", GH_ParamAccess.item);
            pManager[1].Optional = true;

            // This input gets index 2 only once this call has run, so the pManager[2] line must
            // stay after it.
            pManager.AddBooleanParameter("Include Face Edges", "E", "Include members on halfedges that border the face", GH_ParamAccess.item,false);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Region ghRegion = new GH_Region();
            GH_Condition<Face2d> ghCondition = new GH_Condition<Face2d>();
            bool includeEdges = false;

            if (!DA.GetData(0, ref ghRegion)) return;
            // Unconnected condition and flag inputs leave ghCondition as the instance created
            // above and includeEdges as false.
            DA.GetData(1, ref ghCondition);
            DA.GetData(2,ref includeEdges);

            var region = ghRegion.Value;
            var fcond = ghCondition.Value;

            // A null condition value is replaced so that GetFaceMembers always receives a non-null
            // condition.
            if (fcond == null) fcond = new TrueCondition<Face2d>();

            var members = GetMembersByHost.GetFaceMembers(region, fcond, includeEdges);

            DA.SetDataList(0, members.Select(m => new GH_Member(m)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("F8FE9A6D-E148-4674-96C0-A9B5B6890BED");
    }
}
