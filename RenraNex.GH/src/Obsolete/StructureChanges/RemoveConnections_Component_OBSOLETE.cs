/*
 * Returns a RemoveConnections change filtered by an optional connection condition read at
 * InOffset.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Collections;
using System;
using System.Drawing;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Changes.Structures;
using System.Linq;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class RemoveConnections_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("C75F1EB0-769C-4871-810B-860D94A349FB");

    public RemoveConnections_Component_OBSOLETE() : base(
      "Remove Connections",
      "RemCon",
      "Remove connections from a structure",
      "RenraNex",
      "05_Structures")
    { }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
      // An optional input lets Grasshopper solve the component with no condition connected.
      pManager[InOffset].Optional = true;
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      GH_Condition<Connection> C = new GH_Condition<Connection>();

      // The GetData result is not checked, so an empty input does not stop the change from being
      // built.
      DA.GetData(InOffset, ref C);

      // The ?. guards against C itself being null, and whatever Value holds, including null, goes
      // straight to RemoveConnections.
      var condition = C?.Value;

      return new RemoveConnections(condition);
    }
  }
}
