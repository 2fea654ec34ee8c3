/*
 * Turns six optional inputs into one ModifyConnection change, applied through ConnectionsProxy to
 * connections matching a condition. Each property input is read into a nullable local that stays
 * null when left empty, so only the inputs actually given carry values into the change.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Collections;
using System;
using System.Drawing;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Connections;
using RenraNex.GH.Core.Resources;
using S = STUDIO.Core.Conditions.ICondition<RenraNex.Connections.Connection>;
namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class ModifyConnections_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("2EE52350-D747-4E32-96F9-47699BC57F36");

    public ModifyConnections_Component_OBSOLETE() : base(
      "Modify Connections",
      "ModCon",
      "Modify properties of connections in a structure",
      "RenraNex",
      "05_Structures")
    { }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
      pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type for this connection.", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Invert Connection", "I", "Invert priorities of connection", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance used for distance calculations", GH_ParamAccess.item);
      pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance used for angular calculations", GH_ParamAccess.item);
      pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
      // Every input is optional, so the component can run with any subset filled in, including
      // none.
      pManager[InOffset].Optional = true;
      pManager[InOffset + 1].Optional = true;
      pManager[InOffset + 2].Optional = true;
      pManager[InOffset + 3].Optional = true;
      pManager[InOffset + 4].Optional = true;
      pManager[InOffset + 5].Optional = true;
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      // Locals start as null rather than as defaults, so an empty input stays distinct from a
      // given value such as false or 0.
      string N = null;
      GH_ConnectionType CT = null;
      bool? I = null;
      double? DT = null;
      double? AT = null;
      var C = new GH_Condition<Connection>();

      DA.GetData(InOffset, ref N);
      DA.GetData(InOffset + 1, ref CT);
      DA.GetData(InOffset + 2, ref I);
      DA.GetData(InOffset + 3, ref DT);
      DA.GetData(InOffset + 4, ref AT);
      DA.GetData(InOffset + 5, ref C);

      var c = new ModifyConnection() { Name = N, ConnectionType = CT?.Value, InvertPriority = I, DistanceTolerance = DT, AngularTolerance = AT };
      var connCond = C?.Value;
      // When pairs the modification with the condition, and ConnectionsProxy wraps it as the
      // IChange<Structure> that is returned.
      return new ConnectionsProxy(c.When(connCond));
    }
  }
}
