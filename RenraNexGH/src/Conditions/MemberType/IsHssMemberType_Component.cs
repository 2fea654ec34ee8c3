/*
 * Provides a no-input Grasshopper component that outputs a member-type condition. On every solve
 * it builds a new IsHssMemberType condition from the RenraNex library, wraps it in GH_Condition,
 * and publishes it on the one untyped output, where downstream components can combine or apply it.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberType
{
  public class IsHssMemberType_Component : STUDIOLicensedComponent
  {
    public IsHssMemberType_Component() : base("(MemberType) Is HSS", "IsHSS", "Condition that tests whether the member type is an Hss MemberType", "RenraNex", "Conditions") { }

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
      var condition = new RenraNex.Conditions.MemberTypes.IsHssMemberType();
      // Output index 0 matches the only parameter registered in RegisterOutputParams. Nothing is
      // read first, so the solve cannot stop early.
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("37782598-CA1C-492D-84C9-586DFCAF3198");
  }
}
