/*
 * Turns a condition on members into a general condition through MemberProxy, which the component
 * description says applies it to a connection's members. The match-type integer chooses how the
 * member results are combined: 0, 1 or 2, with 2 as the default. The result is wrapped as an
 * untyped GH_Condition on output 0.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using Grasshopper.Kernel;

namespace RenraNex.GH.Conditions.Connections
{
    public class MemberProxy_Component : STUDIOLicensedComponent
    {
        public MemberProxy_Component() : base("(Connection) Member Proxy", "MemProx", "Condition that uses a connection's members as a proxy", "RenraNex", "Conditions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var condition = new GH_Condition<Member>();
            var matchType = 2;
            // A member condition is required; without one, no condition is output.
            if (!DA.GetData(0, ref condition)) { return; }
            // An empty match-type input leaves the default of 2 in place.
            DA.GetData(1, ref matchType);

            // The integer is cast directly to MatchType; values outside 0 to 2 are not rejected
            // here.
            var p = new RenraNex.Conditions.Connections.MemberProxy(condition.Value, (STUDIO.Core.Conditions.Primitives.MatchType) matchType);
            DA.SetData(0, new GH_Condition(p));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("58BD0733-65C6-4206-A297-DFE2AB1B26A5");
    }
}
