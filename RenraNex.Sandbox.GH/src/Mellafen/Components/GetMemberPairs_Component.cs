/*
 * Finds pairs of members in a structure that sit side by side and classifies them as back-to-back
 * or toe-to-toe, emitting each pair with a tag point for labelling. Two composite conditions are
 * built and passed to MemberPairs.GetPairs, which checks every unordered member pair once. Each
 * match then goes through MemberPairs.PickTagPoint, and pairs for which no tag point is found are
 * dropped. The four outputs are parallel lists, with all back-to-back entries ahead of all
 * toe-to-toe entries.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberMember;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Sandbox.GH.Mellafen.Functions;
using STUDIO.Core.Conditions.Composites;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.Sandbox.GH.Mellafen.Components
{
    using Rhino = global::Rhino;
    public class GetMemberPairs_Component : GH_Component
    {
        public GetMemberPairs_Component() : base("Get Member Pairs", "Pairs", "Get Pairs of members", "RenraNex.Sandbox", "Mellafen")
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member 1", "M1", "Member 1", GH_ParamAccess.item);
            pManager.AddParameter(new Member_Param(), "Member 2", "M2", "Member 2", GH_ParamAccess.item);
            pManager.AddPointParameter("Tag Point", "TP", "Tag Point", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Type of pair", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            // Without a structure, the solve ends here and no outputs are set.
            if(!DA.GetData(0,ref ghStructure))
            { 
                return;
            }

            // Toe-to-toe: the members are side by side, neither has a dangling end (MatchType.All
            // applies the negated check to both), and their bottom Y planes are coplanar within
            // 0.01.
            AndCondition<MemberMemberPair> toeToToe = new AndCondition<MemberMemberPair>(new AreSideBySide(), new MemberProxy(new NotCondition<Members.Member>(new Conditions.Members.HasDanglingEnd(true,true)),MatchType.All), new CoplanarYPlanes(Members.YJustification.Bottom, Members.YJustification.Bottom, 0.01));
            // Back-to-back shares the first two tests but requires coplanar top/top or bottom/top
            // Y planes instead; a pair that satisfies both conditions is listed under each type.
            AndCondition<MemberMemberPair> backToBack = new AndCondition<MemberMemberPair>(new AreSideBySide(), new MemberProxy(new NotCondition<Members.Member>(new Conditions.Members.HasDanglingEnd(true, true)), MatchType.All), new OrCondition<MemberMemberPair>(new CoplanarYPlanes(Members.YJustification.Top, Members.YJustification.Top,0.01), new CoplanarYPlanes(Members.YJustification.Bottom, Members.YJustification.Top, 0.01)));
            List<MemberMemberPair> b2bPairs = Mellafen.Functions.MemberPairs.GetPairs(ghStructure.Value, backToBack);
            List<MemberMemberPair> toeToToePairs = Mellafen.Functions.MemberPairs.GetPairs(ghStructure.Value, toeToToe);
            List<GH_Member> m1s = new List<GH_Member>();
            List<GH_Member> m2s = new List<GH_Member>();
            // Rhino points are spelled out in full because the unqualified Point3d in this method
            // refers to the STUDIO type returned by PickTagPoint.
            List<Rhino.Geometry.Point3d> tps = new List<Rhino.Geometry.Point3d>();
            List<string> types = new List<string>();
            foreach (MemberMemberPair pair in b2bPairs)
            {
                Point3d tagPoint = MemberPairs.PickTagPoint(pair);
                // PickTagPoint returns null when no free stretch along the shared axis remains,
                // and such pairs are left out of every output so the four lists stay aligned.
                if(tagPoint != null)
                {
                    m1s.Add(new GH_Member(pair.Member1));
                    m2s.Add(new GH_Member(pair.Member2));
                    tps.Add(tagPoint.ToRhinoPoint3d());
                    types.Add("Back to Back");
                }
            }
            foreach (MemberMemberPair pair in toeToToePairs)
            {
                Point3d tagPoint = MemberPairs.PickTagPoint(pair);
                if (tagPoint != null)
                {
                    m1s.Add(new GH_Member(pair.Member1));
                    m2s.Add(new GH_Member(pair.Member2));
                    tps.Add(tagPoint.ToRhinoPoint3d());
                    types.Add("Toe to Toe");
                }
            }
            DA.SetDataList(0, m1s);
            DA.SetDataList(1, m2s);
            DA.SetDataList(2, tps);
            DA.SetDataList(3, types);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("64B85D1A-0C45-4800-9C5E-DBA934079E3E");
    }
}
