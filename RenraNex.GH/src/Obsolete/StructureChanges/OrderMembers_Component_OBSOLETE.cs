/*
 * Builds a ReorderMembers change from a list of member conditions read at InOffset, passing their
 * values on in input order.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Collections;
using System;
using System.Collections.Generic;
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
using STUDIO.Core.Conditions;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class OrderMembers_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("FF73361B-07F3-421C-A9F7-CB5A81E759C9");

    public OrderMembers_Component_OBSOLETE() : base(
      "Order Members",
      "Order",
      "Order the members in a structure based on conditions",
      "RenraNex",
      "05_Structures")
    {
      // ShouldRegenerate is inherited, and this component sets it to false in its constructor, as
      // the Regenerate Structure component also does.
      ShouldRegenerate = false;
    }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      // This list input has no Optional flag, so it is required, and every condition in it is
      // collected.
      pManager.AddParameter(new Condition_Param<Member>(), "Member Conditions", "C", "Member Conditions", GH_ParamAccess.list);
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      var orderList = new List<GH_Condition<Member>>();
      // The GetDataList result is not checked, so an empty list still produces a ReorderMembers
      // change with no conditions.
      DA.GetDataList(InOffset, orderList);

      // Select keeps the list order, so conditions [A, B] reach ReorderMembers as [A.Value,
      // B.Value].
      return new ReorderMembers(orderList.Select(c => c.Value).ToList());
    }
  }
}
