/*
 * Wraps an incoming connection-typed condition in a ConnectionProxy and republishes it as an
 * untyped condition. SolveInstance reads the typed GH_Condition from input 0 and hands its Value
 * to the proxy constructor. It then wraps the proxy in a GH_Condition for output 0.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Params;
using RenraNex.Conditions.MemberConnection;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberConnection
{
    public class ConnectionProxy_Component : STUDIOLicensedComponent
    {

        public ConnectionProxy_Component()
          : base("(Member-Connection) Connection Proxy", "ConProx", "Condition that uses a connection as a proxy",
                "RenraNex", "Conditions")
        { }

        /// <summary>
        /// Quinary exposure puts this component in the same group of the Conditions panel as the
        /// other member-connection components, apart from the secondary and tertiary groups.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<RenraNex.Connections.Connection> connCond = new GH_Condition<RenraNex.Connections.Connection>();
            // GetData replaces the placeholder wrapper with the incoming one. On failure the
            // method returns, so the proxy is never built from the empty placeholder.
            if (!DA.GetData(0, ref connCond)) return;

            ConnectionProxy cond = new ConnectionProxy(connCond.Value);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        public override Guid ComponentGuid => new Guid("122567AA-FFF1-4D5F-951D-A122C65CB5C6");
    }
}
