/*
 * Builds a member condition that delegates to a condition on connections, combined according to a
 * match type. The connection condition is required. The match type comes from an integer input
 * with a default of 2. The result is a ConnectionProxy emitted as a plain, untyped condition.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Connections;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Conditions.Members
{
    public class ConnectionProxy_Component : STUDIOLicensedComponent
    {
        public ConnectionProxy_Component() : base("(Member) Connection Proxy", "ConProx", "Condition that uses a connection's connection as a proxy", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
            // The final argument 2 is the persistent default, so an unconnected input yields "All"
            // according to the description text.
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Connection> connectionCondition = new GH_Condition<Connection>();
            int matchType = 2;

            if (!DA.GetData(0, ref connectionCondition))
                return;
            // The return value is ignored: if no value arrives, matchType keeps the local 2.
            DA.GetData(1, ref matchType);

            // The integer is cast to MatchType without a range check, so a value such as 5 is
            // passed through as is.
            RenraNex.Conditions.Members.ConnectionProxy connectionProxy = new RenraNex.Conditions.Members.ConnectionProxy(connectionCondition.Value, (MatchType)matchType);
            DA.SetData(0, new GH_Condition(connectionProxy));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("F2E7E8C6-0740-4530-8036-26AAD053C178");
    }
}
