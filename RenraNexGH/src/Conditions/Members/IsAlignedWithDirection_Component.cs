/*
 * Builds a member condition that tests whether a member's axis lies within an angular range of a
 * world direction, optionally accepting the reversed direction. The inputs are converted to studio
 * types and passed to IsAlignedWithDirection. Only the direction is required.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
  public class IsAlignedWithDirection_Component : STUDIOLicensedComponent
  {
    public IsAlignedWithDirection_Component() : base("(Member) Is Aligned With Direction", "Aligned", "Condition that checks whether a member axis is aligned with a direction", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Direction", "D", "World Direction Vector", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Accept Reverse", "R", "Accept reverse", GH_ParamAccess.item, true);
      pManager.AddIntervalParameter("Angle Range", "A", "The angular range accepted around the direction vector", GH_ParamAccess.item);
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Vector3d.Unset is a placeholder. The solve stops at the first read if no direction is
      // supplied.
      var direction = Vector3d.Unset;
      bool acceptReverse = true;
      // This is used when A is empty, because GetData then leaves the local untouched. The
      // fallback is the interval from -0.01 to 0.01 around the direction.
      var domain = new Interval(-0.01, 0.01);
      if (!DA.GetData(0, ref direction))
        return;
      // Accept Reverse has a registered default of true, matching this local, so an unconnected
      // input gives the same result.
      DA.GetData(1, ref acceptReverse);
      DA.GetData(2, ref domain);

      var condition = new RenraNex.Conditions.Members.IsAlignedWithDirection(direction.ToStudioVector3d(), acceptReverse, domain.ToStudioDomain());
      DA.SetData(0, new GH_Condition<RenraNex.Members.Member>(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("319a2c4c-06c7-46d7-b6ae-a891ccce21a4");
  }
}
