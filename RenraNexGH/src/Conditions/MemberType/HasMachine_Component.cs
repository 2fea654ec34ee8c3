/*
 * Provides a no-input Grasshopper component that outputs a condition for member types. Each solve
 * creates a new HasMachine condition from the RenraNex conditions library, wraps it in
 * GH_Condition, and places it on the single untyped output for other components to use.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberType
{
  public class HasMachine_Component : STUDIOLicensedComponent
  {
    public HasMachine_Component() : base("(MemberType) Has Machine", "HasMach", "Condition that tests whether the member type has an machine assigned", "RenraNex", "Conditions") { }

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
      var condition = new RenraNex.Conditions.MemberTypes.HasMachine();
      // Index 0 is the Condition output registered above. The condition is built with no
      // arguments, so this component has nothing to configure.
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("75ABE44F-43C2-468F-92B0-EF5B63D22198");
  }
}
