/*
 * Wraps a Member condition and a match type in MemberProxy. Per the component description, this
 * gives a condition that judges a connection through its members. The result is output as an
 * untyped condition.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Conditions.Connections;
using STUDIO.GH.Components;

namespace RenraNexGH.Conditions.Connections
{
    public class MemberProxy_Component : STUDIOLicensedComponent
    {
        public MemberProxy_Component()
          : base("(Connection) Member Proxy", "MemProx",
              "Condition that uses a connection's members as a proxy",
              "RenraNex", "Conditions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            // SolveInstance casts this integer to STUDIO.Core.Conditions.Primitives.MatchType.
            // This description gives 0 as None, 1 as Any and 2 as All, with 2 as the default.
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Member> ghMemberCondition = new GH_Condition<Member>();
            // Matches the input default and is kept when GetData for input 1 returns false.
            int matchType = 2;

            // The member condition is required; without it no output is set.
            if (!DA.GetData(0, ref ghMemberCondition)) return;
            DA.GetData(1, ref matchType);

            var cond = new MemberProxy(ghMemberCondition.Value, (STUDIO.Core.Conditions.Primitives.MatchType)matchType);
            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("58BD0733-65C6-4206-A297-DFE2AB1B26A5");
    }
}
