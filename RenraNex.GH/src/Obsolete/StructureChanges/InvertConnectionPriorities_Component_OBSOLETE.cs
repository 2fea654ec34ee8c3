/*
 * Wraps a ToggleInvertPriority change in a ConnectionsProxy so that it is restricted by an
 * optional connection condition, read from the single input at InOffset.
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
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class InvertConnectionPriorities_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("174EFF05-79A1-4C62-B8C5-B8F6F942B35F");

    public InvertConnectionPriorities_Component_OBSOLETE() : base(
      "Invert Connections",
      "InvCon",
      "Set connections in a structure to invert member priority",
      "RenraNex",
      "05_Structures")
    { }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);

      // An optional input lets Grasshopper solve the component with nothing connected here.
      pManager[InOffset].Optional = true;
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      GH_Condition<Connection> connCon = new GH_Condition<Connection>();

      // The GetData result is ignored, so an empty input still leads to a change, built from
      // whatever connCon holds.
      DA.GetData(InOffset, ref connCon);

      // When pairs the connection-level toggle with the condition, and ConnectionsProxy wraps it
      // as the IChange<Structure> this method must return.
      return new ConnectionsProxy(new ToggleInvertPriority().When(connCon.Value));
    }
  }
}
