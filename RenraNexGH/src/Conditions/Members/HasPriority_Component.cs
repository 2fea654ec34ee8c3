/*
 * Builds a HasPriority condition from a priority interval and a strictness flag. The Rhino
 * Interval is converted to the studio domain type before both values go to the condition, which is
 * emitted on output 0.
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
  public class HasPriority_Component : STUDIOLicensedComponent
  {
    public HasPriority_Component() : base("(Member) Priority", "Priority", "Condition that tests whether the priority of a member is within a given domain.", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntervalParameter("Domain", "D", "Acceptable priority domain", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Interval.Unset is only a placeholder. The method exits unless input 0 supplies an
      // interval.
      Interval domain = Interval.Unset;
      bool strict = true;
      if (!DA.GetData(0, ref domain))
        return;
      // Unlike the optional inputs in other components, a failed read of Strict also stops the
      // solve. The registered default of true normally keeps this input supplied.
      if (!DA.GetData(1, ref strict))
        return;

      var condition = new RenraNex.Conditions.Members.HasPriority(domain.ToStudioDomain(), strict);
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("BD69269F-C9DD-417A-A56B-59F9FD05147C");
  }
}
