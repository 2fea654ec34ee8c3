/*
 * Provides a parameterless Grasshopper component for the member-type condition set. Each solve
 * constructs a fresh IsStudMemberType condition, wraps it in the untyped GH_Condition, and sends
 * it to output 0. All testing of a member type happens inside that condition, not in this
 * component.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberType
{
  public class IsStudMemberType_Component : STUDIOLicensedComponent
  {
    public IsStudMemberType_Component() : base("(MemberType) Is Stud", "IsStud", "Condition that tests whether the member type is a Stud MemberType", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var condition = new RenraNex.Conditions.MemberTypes.IsStudMemberType();
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    /// <summary>
    /// Grasshopper identifies placed components by this GUID, so saved definitions that use this
    /// component depend on it staying the same.
    /// </summary>
    public override Guid ComponentGuid => new Guid("24F553B0-1EF1-4FA3-9B5F-04CF42FF802E");
  }
}
