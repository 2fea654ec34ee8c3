/*
 * Builds a MemberConnectionProxy condition over MemberConnectionPair values. It takes a required
 * checker condition, an optional selector condition and an integer match type. An unset selector
 * becomes a TrueCondition, and the match type defaults to 2. The result is output as an untyped
 * condition.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberConnection;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.Core.Conditions;
using RenraNex.Conditions.Connections;
namespace RenraNexGH.Conditions.Connections
{
    public class MemberConnectionProxy_Component : STUDIOLicensedComponent
    {
        public MemberConnectionProxy_Component()
          : base("(Connection) Member-Connection Proxy", "MCProx",
              "Condition that uses a connection and its members as proxies",
              "RenraNex", "Conditions")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Checker Condition", "C", "Member-Connection Condition", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<MemberConnectionPair>(), "Selector Condition", "S", "Member-Connection Condition", GH_ParamAccess.item);
            
            // SolveInstance casts this integer straight to MatchType. The meanings of 0, 1 and 2
            // come from this description, with 2 (All) as the default.
            pManager.AddIntegerParameter("MatchType", "M","Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);

            // Optional param indices
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<MemberConnectionPair> checker = new GH_Condition<MemberConnectionPair>();
            // Stays as this empty goo when input 1 is unconnected, because that GetData result is
            // ignored.
            GH_Condition<MemberConnectionPair> selector = new GH_Condition<MemberConnectionPair>();
            int matchType = 2;

            // Only the checker is required; without it nothing is output.
            if (!DA.GetData(0, ref checker)) return;
            DA.GetData(1, ref selector);
            DA.GetData(2, ref matchType);


            // The constructor takes the selector first and the checker second, the reverse of the
            // input order. A null selector or null selector value is replaced by a TrueCondition.
            var cond = new MemberConnectionProxy(
                selector?.Value ?? new TrueCondition<MemberConnectionPair>(),
                checker.Value,
                (MatchType)matchType);
            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("1362D56E-A9BF-4E7C-9031-04A4BB9B05DA");
    }
}
