/*
 * Wraps an incoming connection condition in a ConnectionProxy and outputs it as an untyped
 * condition, so a test written for connections can be used where a general condition is expected.
 * The component has one typed input and one output, and SolveInstance reads, wraps and writes in
 * that order.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberConnection;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberConnection
{
    public class ConnectionProxy_Component : STUDIOLicensedComponent
    {
        public ConnectionProxy_Component()
          : base("(Member-Connection) Connection Proxy", "ConProx", "Condition that uses a connection as a proxy", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var con_condition = new GH_Condition<RenraNex.Connections.Connection>();

            // When the input is empty or cannot be read, the method returns before SetData, so the
            // output stays empty rather than holding a proxy around an unset condition.
            if (!DA.GetData(0, ref con_condition)) return;

            var condition = new ConnectionProxy(con_condition.Value);

            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("122567AA-FFF1-4D5F-951D-A122C65CB5C6");
    }
}
