/*
 * Lifts conditions on member-connection pairs to a condition usable as a general GH_Condition. The
 * checker condition is required. The selector is optional and is replaced by a TrueCondition when
 * absent. The match-type integer defaults to 2 and is cast straight to MatchType, then all three
 * values are passed to MemberConnectionProxy.
 */
using RenraNex.Conditions.MemberConnection;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using Grasshopper.Kernel;

namespace RenraNex.GH.Conditions.Connections
{
    public class MemberConnectionProxy_Component : STUDIOLicensedComponent
    {
        public MemberConnectionProxy_Component() : base("(Connection) Member-Connection Proxy", "MCProx", "Condition that uses a connection and its members as proxies", "RenraNex", "Conditions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Checker Condition", "C", "Member-Connection Condition", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Selector Condition", "S", "Member-Connection Condition", GH_ParamAccess.item);
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);
            // Index 1 is the selector input, the only optional condition. The match type is
            // optional through its default value.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var checker = new GH_Condition<MemberConnectionPair>();
            var selector = new GH_Condition<MemberConnectionPair>();
            var matchType = 2;
            // The checker is mandatory. Without it, nothing is output, even if a selector is
            // present.
            if (!DA.GetData(0, ref checker)) { return; }
            // If the selector is unconnected, its Value can stay null. The ?? below covers that
            // case by substituting a TrueCondition.
            DA.GetData(1, ref selector);
            // The integer is cast without a range check. Only 0, 1 and 2 correspond to the match
            // types named in the input description.
            DA.GetData(2, ref matchType);

            // Argument order matters: the selector comes first and the checker second, the reverse
            // of the input order.
            var p = new RenraNex.Conditions.Connections.MemberConnectionProxy(selector?.Value ?? new STUDIO.Core.Conditions.Primitives.TrueCondition<MemberConnectionPair>(), checker.Value, (STUDIO.Core.Conditions.Primitives.MatchType)matchType);
            DA.SetData(0, new GH_Condition(p));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("1362D56E-A9BF-4E7C-9031-04A4BB9B05DA");
    }
}
