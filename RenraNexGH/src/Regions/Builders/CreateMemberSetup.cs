/*
 * Produces a MemberSetup, either from scratch or from an optional template, then overrides only
 * the fields whose inputs delivered data. Each GetData result is kept as a flag, and a field is
 * written only when its flag is true. Supplied modifiers are appended to whatever the template
 * already carries.
 */
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace RenraNexGH.Regions.Builders
{
  public class CreateMemberSetup : STUDIOLicensedComponent
  {
    public CreateMemberSetup() : base("Create Member Setup",
          "MSetup",
          "Create a region member setup",
          "RenraNex",
          "04_Regions")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.septenary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup to use as a template", GH_ParamAccess.item);
      pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "MemberType", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item);
      pManager.AddVectorParameter("Normal", "N", "Member normal relative to the region plane", GH_ParamAccess.item);
      pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
      pManager.AddParameter(new RegionMemberModifier_Param(), "Modifiers", "M", "Optional modifiers for the member setup", GH_ParamAccess.list);

      // Every input is optional. A bare component still outputs a default MemberSetup, and a
      // template alone passes through via Duplicate().
      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
      pManager[3].Optional = true;
      pManager[4].Optional = true;
      pManager[5].Optional = true;
      pManager[6].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_MemberSetup ghSetup = new GH_MemberSetup();
      RenraNex.Members.IMemberType memberType = null;
      // These starting values are only placeholders. Each is written to the setup only when its
      // GetData call returns true, and it then holds the input's value.
      int priority = int.MinValue;
      Vector3d normal = Vector3d.Unset;
      int xjustification = (int)RenraNex.Members.XJustification.Center;
      int yjustification = (int)RenraNex.Members.YJustification.Bottom;
      List<GH_RegionMemberModifier> ghModifier = new List<GH_RegionMemberModifier>();

      DA.GetData(0, ref ghSetup);

      bool hasMemberType = DA.GetData(1, ref memberType);
      bool hasPriority = DA.GetData(2, ref priority);
      bool hasNormal = DA.GetData(3, ref normal);
      bool hasXJustification = DA.GetData(4, ref xjustification);
      bool hasYJustification = DA.GetData(5, ref yjustification);
      bool hasGhModifier = DA.GetDataList(6, ghModifier);

      // The edits below go to what Duplicate() returns. With no template, or with a template whose
      // Value is null, a new MemberSetup is the base.
      MemberSetup setup = ghSetup?.Value?.Duplicate() ?? new MemberSetup();

      // The member type is applied only when its flag is true and the value is non-null. The other
      // fields check the flag alone.
      if (hasMemberType && memberType != null)
        setup.MemberTypeId = memberType.Id;

      if (hasPriority)
        setup.Priority = priority;

      if (hasNormal)
        setup.Normal = normal.ToStudioVector3d();

      // The integer is cast without a range check, so values outside the enum's named members pass
      // through the cast rather than raising an error.
      if (hasXJustification)
        setup.XJustification = (RenraNex.Members.XJustification)xjustification;

      if (hasYJustification)
        setup.YJustification = (RenraNex.Members.YJustification)yjustification;

      // New modifiers are appended after any the template already holds, in input list order.
      if (hasGhModifier)
        setup.Modifiers.AddRange(ghModifier.Select(m => m.Value));

      DA.SetData(0, new GH_MemberSetup(setup));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override System.Guid ComponentGuid => new System.Guid("8BB09862-138A-471D-8F47-C6D8EA3792A7");
  }



}
