/*
 * Ranks connection types and applies them through PreferConnectionTypes to connections matching an
 * optional condition. The list input holds the ranking, with index 0 first. GetChange returns null
 * when that list cannot be read; otherwise it wraps the change in ConnectionsProxy to make it a
 * Structure change.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Collections;
using System;
using System.Collections.Generic;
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
using System.Linq;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Connections;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class PreferConnectionTypes_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("80FD8788-3A30-4E83-AC20-0C91D3D4B537");

    public PreferConnectionTypes_Component_OBSOLETE() : base(
      "Prefer Connection Types",
      "PrefCT",
      "Try to use the prioritized connection types for the connections that meet the condition",
      "RenraNex",
      "05_Structures")
    { }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Preferred connection types for members, in prioritized order (lower index types will be preferred over higher index).", GH_ParamAccess.list);
      pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
      // Only the condition is optional; the ranked type list at InOffset stays required.
      pManager[InOffset + 1].Optional = true;
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      var connTypes = new List<GH_ConnectionType>();
      var connCond = new GH_Condition<Connection>();

      // Only a failed read of the type list stops the change; the condition read is not checked,
      // so an empty condition input still yields a change.
      if (!DA.GetDataList(InOffset, connTypes)) return null;
      DA.GetData(InOffset + 1, ref connCond);

      // Select and ToList keep the input order, which is the ranking order, and place the
      // unwrapped values in a new list.
      var ctList = connTypes.Select(ct => ct.Value).ToList();

      // Each matching connection takes the first type valid for it, so for types [A, B] a
      // connection where A does not fit is set to B.
      return new ConnectionsProxy(new PreferConnectionTypes() { RankedConnectionTypes = ctList }.When(connCond?.Value));
    }
  }
}
