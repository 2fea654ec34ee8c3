/*
 * Builds a structure change that generates connections of one connection type between members,
 * from four inputs placed after the inherited ones at InOffset. RegisterChangeInputParams declares
 * the inputs and GetChange reads them back by the same offsets, so the two must keep the same
 * order. The connection type is required, while the member condition and both tolerances are
 * optional.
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
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class ConnectMembers_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

    public override GH_Exposure Exposure => GH_Exposure.hidden;
    /// <summary>
    /// Grasshopper matches components in saved definitions by this GUID, so changing it stops
    /// existing files from finding this component.
    /// </summary>
    public override Guid ComponentGuid => new Guid("de745989-399b-43a1-a09e-ea62fa25a23b");

    public ConnectMembers_Component_OBSOLETE() : base(
      "Connect Members",
      "Connect",
      "Generate and add valid connections of a certain connection type between members in a structure",
      "RenraNex",
      "05_Structures")
    { }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type to generate and add to structure", GH_ParamAccess.item);
      pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "MC", "Condition to filter which members to consider for connections", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance for distance constraints", GH_ParamAccess.item, 0.01);
      pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance for angular constraints", GH_ParamAccess.item, 0.01);
      // Offset 0, the connection type, is left required; only the three inputs after it may be
      // empty.
      pManager[InOffset + 1].Optional = true;
      pManager[InOffset + 2].Optional = true;
      pManager[InOffset + 3].Optional = true;
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      var connType = new GH_ConnectionType();
      // These defaults equal the 0.01 registered on both tolerance inputs, so an empty tolerance
      // yields 0.01 either way.
      var distTol = 0.01;
      var angTol = 0.01;
      var memberCond = new GH_Condition<Member>();

      // Without a connection type no change is built and null is returned; the optional inputs are
      // read only after this check.
      if (!DA.GetData(InOffset, ref connType)) return null;
      DA.GetData(InOffset + 1, ref memberCond);
      DA.GetData(InOffset + 2, ref distTol);
      DA.GetData(InOffset + 3, ref angTol);

      // A connection type wrapper whose Value is null throws here instead of passing null into
      // ConnectMembers.
      return new ConnectMembers(connType.Value ?? throw new InvalidOperationException("Connection type is null"), distTol, angTol, memberCond.Value);
    }
  }
}
