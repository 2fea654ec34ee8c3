/*
 * Collects up to seven optional inputs into one ModifyMember change and applies it through
 * MembersProxy to members matching a condition. Nullable locals keep unset inputs null, the normal
 * is converted from a Rhino vector with ToStudioVector3d, and the two integer justifications are
 * cast to their enum types.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Collections;
using System;
using System.Drawing;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Changes;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Obsolete.StructureChanges
{
  [Obsolete]
  public class ModifyMembers_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
  {
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    public override Guid ComponentGuid => new Guid("39342B06-0324-4560-9392-98D368FDEECB");

    public ModifyMembers_Component_OBSOLETE() : base(
      "Modify Members",
      "ModMem",
      "Modify properties of members in a structure",
      "RenraNex",
      "05_Structures")
    { }

    protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
      pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member", GH_ParamAccess.item);
      pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "The member type for this member", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item);
      pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
      pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
      // All seven inputs are optional, so any of them can be left empty.
      pManager[InOffset].Optional = true;
      pManager[InOffset + 1].Optional = true;
      pManager[InOffset + 2].Optional = true;
      pManager[InOffset + 3].Optional = true;
      pManager[InOffset + 4].Optional = true;
      pManager[InOffset + 5].Optional = true;
      pManager[InOffset + 6].Optional = true;
    }

    protected override IChange<Structure> GetChange(IGH_DataAccess DA)
    {
      string N = null;
      // Vector3d is a struct, so it is held as a nullable to tell an empty input from a zero
      // vector.
      global::Rhino.Geometry.Vector3d? V = null;
      // MT starts as an instance rather than null, so MT.Value is read below without a null check.
      GH_MemberType MT = new GH_MemberType();
      int? P = null;
      int? X = null;
      int? Y = null;
      GH_Condition<Member> C = new GH_Condition<Member>();

      DA.GetData(InOffset, ref N);
      DA.GetData(InOffset + 1, ref V);
      DA.GetData(InOffset + 2, ref MT);
      DA.GetData(InOffset + 3, ref P);
      DA.GetData(InOffset + 4, ref X);
      DA.GetData(InOffset + 5, ref Y);
      DA.GetData(InOffset + 6, ref C);

      // The integers are cast without a range check: X = 1 becomes (XJustification?)1, and a
      // number with no matching enum member is passed on as is. The normal is converted only when
      // V has a value; otherwise Normal stays null.
      var m = new ModifyMember() { Name = N, Normal = V?.ToStudioVector3d(), MemberType = MT.Value, Priority = P, XJustification = (XJustification?)X, YJustification = (YJustification?)Y };

      var memberCond = C?.Value;

      // MembersProxy wraps the conditioned member change as the IChange<Structure> this method
      // returns.
      return new MembersProxy(m.When(memberCond));
    }
  }
}
