/*
 * Builds a member condition that tests alignment against a direction given relative to each
 * member's assembly plane. The direction, reverse flag, and angular range are converted to studio
 * types and handed to IsAlignedWithAssemblyDirection. Only the direction input is required.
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
  public class IsAlignedWithAssemblyDirection_Component : STUDIOLicensedComponent
  {
    public IsAlignedWithAssemblyDirection_Component() : base("(Member) Is Aligned With Assembly Direction", "Aligned", "Condition that checks whether a member is aligned with a direction on its assembly plane", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddVectorParameter("Direction", "D", "Direction Vector relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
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
      // Vector3d.Unset is a placeholder. Without a direction on input 0, the method returns and
      // nothing is output.
      var direction = Vector3d.Unset;
      bool acceptReverse = true;
      // This is the fallback angular range for when the optional A input is empty: a symmetric
      // band of 0.01 on either side of the direction.
      var domain = new Interval(-0.01, 0.01);
      if (!DA.GetData(0, ref direction))
        return;
      DA.GetData(1, ref acceptReverse);
      DA.GetData(2, ref domain);

      // The full three-component vector is converted and passed on. This component does not drop
      // the Z component itself.
      var condition = new RenraNex.Conditions.Members.IsAlignedWithAssemblyDirection(direction.ToStudioVector3d(), acceptReverse, domain.ToStudioDomain());
      DA.SetData(0, new GH_Condition<RenraNex.Members.Member>(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("71ECA3F2-727B-4C25-B379-30265076087A");
  }
}
