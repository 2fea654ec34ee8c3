/*
 * Builds a Member from a Rhino curve axis plus an optional name, normal, member type, priority and
 * two justification values. Only the axis is required; the other reads ignore failure, so each
 * local keeps its initial value. The curve is converted to a segmented curve, the Member is
 * constructed and its properties are set, and the result is wrapped as GH_Member. The member type
 * is stored only by its Id, not as an object.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Members
{
  public class CreateMember_Component : STUDIOLicensedComponent
  {
    #region Constructor
    public CreateMember_Component()
      : base("Create Member", "Member", "Create a member to add to a structure", "RenraNex", "01_Members")
    {
    }
    #endregion

    public override GH_Exposure Exposure => GH_Exposure.primary;

    #region Properties
    #endregion

    #region Params
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Axis", "A", "Axis of member", GH_ParamAccess.item);
      pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
      // Each Optional flag is set by index right after its Add call, so the indices must follow
      // the order of the Add calls.
      pManager[1].Optional = true;
      pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member", GH_ParamAccess.item);
      pManager[2].Optional = true;
      pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "The member type for this member", GH_ParamAccess.item);
      pManager[3].Optional = true;
      pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item);
      pManager[4].Optional = true;
      // These defaults (1 and 0) match the locals in SolveInstance, so an unwired input and a
      // failed read give the same value.
      pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item, 1);
      pManager[5].Optional = true;
      pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item, 0);
      pManager[6].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Member_Param(), "Member", "M", "Member", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Set variables
      Curve axis = null;
      string name = string.Empty;
      Vector3d? normal = null;
      // Starts as an empty wrapper. The null-conditional chain further down turns a missing
      // wrapper or value into Guid.Empty.
      GH_MemberType memberType = new GH_MemberType();
      int priority = 0;
      int xJustificationInt = 1;
      int yJustificationInt = 0;

      //Get inputs
      if (!DA.GetData(0, ref axis))
          return;
      // The return values of these optional reads are not checked, so a failed read keeps the
      // initial value set above.
      DA.GetData(1, ref name);
      DA.GetData(2, ref normal);
      DA.GetData(3, ref memberType);
      DA.GetData(4, ref priority);
      DA.GetData(5, ref xJustificationInt);
      DA.GetData(6, ref yJustificationInt);

      // A null conversion result stays null through the cast and is caught by the check that
      // follows.
      var analytical = (ISegmentedCurve)axis.ToStudioCurve();
      if (analytical == null) {
         AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided curve cannot be converted to a member axis.");
         return;
      }
 
      // The normal is converted only when one was supplied; otherwise null is passed to the
      // constructor.
      var member = new Member(analytical, name, normal.HasValue ? normal.Value.ToStudioVector3d() : null)
      {
          Priority = priority,
          XJustification = (XJustification)xJustificationInt,
          YJustification = (YJustification)yJustificationInt,
          MemberTypeId = memberType?.Value?.Id ?? Guid.Empty
      };
      var wrappedMember = new GH_Member(member);

      //Set output
      DA.SetData(0, wrappedMember);
    }
    #endregion

    protected override Bitmap Icon => RenraNexGHResources.ConstructMember;

    public override Guid ComponentGuid => new Guid("bd9b1ecc-7876-46a3-a003-7b56e843b2a7");



  }
}
