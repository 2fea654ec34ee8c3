/*
 * Turns a condition on connections into a ConnectionProxy condition. It combines the connection
 * condition from input 0 with a match mode from input 1, and puts the resulting condition on the
 * untyped output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
  public class ConnectionProxy_Component : STUDIOLicensedComponent
  {
    public ConnectionProxy_Component() : base("(Member) Connection Proxy", "ConProx", "Condition that uses a connection's connection as a proxy", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
      // The registered default of 2 matches the local default in SolveInstance, so an unconnected
      // M gives the same mode either way.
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
      // The return value is ignored, so matchType stays 2 if no value arrives. The integer is cast
      // directly to MatchType, so a number selects the enum member with that underlying value. For
      // example, 1 selects the member whose value is 1.
      DA.GetData(1, ref matchType);

      var condition = new RenraNex.Conditions.Members.ConnectionProxy(connectionCondition.Value, (MatchType)matchType);
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("F2E7E8C6-0740-4530-8036-26AAD053C178");
  }
}
