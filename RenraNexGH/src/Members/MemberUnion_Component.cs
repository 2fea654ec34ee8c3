/*
 * Merges colinear members using MergeColinearMembers. Members in the first list generate unions;
 * members in the second list only join unions that a first-list member starts. Optional
 * connections are then remapped onto the merged result. Both steps run on one MergeColinearMembers
 * instance: Execute is called first, then GetUpdatedConnections.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;
using RenraNex.Members.Helpers;

namespace RenraNexGH.Members
{
    public class MemberUnion_Component : STUDIOLicensedComponent
    {
        public MemberUnion_Component()
          : base("Member Union", "MemUnion", "Union colinear members with same normal and member type", "RenraNex", "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Union Generating Members", "MU", "Members that will generate unions", GH_ParamAccess.list);
            pManager.AddParameter(new Member_Param(), "Non Union Generating Members", "M", "Members that will only union with union-generating members", GH_ParamAccess.list);
            // Optional, so the component can merge with no non-generating members at all.
            pManager[1].Optional = true;

            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections to map from pre- to post-merged members", GH_ParamAccess.list);
            // With no connections, the remapped output is built from an empty sequence.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Unioned Members", "M", "Processed Members", GH_ParamAccess.list);
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Mapped Connections", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ghUnionGeneratingMembers = new List<GH_Member>();
            var ghNonUnionGeneratingMembers = new List<GH_Member>();
            var ghConnections = new List<GH_Connection>();

            // Only the union-generating list is required. Failed reads of the two optional lists
            // leave them empty, and empty sequences are passed on.
            if (!DA.GetDataList(0, ghUnionGeneratingMembers)) { return; }
            DA.GetDataList(1, ghNonUnionGeneratingMembers);
            DA.GetDataList(2, ghConnections);

            // Merge Colinear Members
            var union = new MergeColinearMembers(
                ghUnionGeneratingMembers.Select(x => x.Value),
                ghNonUnionGeneratingMembers.Select(x => x.Value));
            // Execute runs before GetUpdatedConnections on the same instance; the connection
            // mapping is requested only after the merge.
            var mergedMembers = union.Execute();

            // Convert Connections
            var newConnections = union.GetUpdatedConnections(ghConnections.Select(gh => gh.Value));

            // Results are wrapped in new GH_Member and GH_Connection objects for output.
            DA.SetDataList(0, mergedMembers.Select(m => new GH_Member(m)));
            DA.SetDataList(1, newConnections.Select(c => new GH_Connection(c)));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid
        {
            get { return new Guid("F94627F8-32FB-45A4-B565-7D40D6094218"); }
        }
    }
}
