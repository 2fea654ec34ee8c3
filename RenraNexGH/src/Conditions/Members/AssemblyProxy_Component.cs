/*
 * Turns a condition on assemblies into a proxy condition. The assembly condition read from input 0
 * is passed to AssemblyProxy, and the result is emitted untyped on output 0. Whether a given
 * member passes is decided inside AssemblyProxy.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
  public class AssemblyProxy_Component : STUDIOLicensedComponent
  {
    public AssemblyProxy_Component() : base("(Member) Assembly Proxy", "AsmblyProx", "Condition that uses a member's assembly as a proxy", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // The input is typed to IAssembly conditions, so only assembly-level conditions connect
      // here.
      pManager.AddParameter(new Condition_Param<IAssembly>(), "Assembly Condition", "A", "Assembly Condition", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Condition<IAssembly> assemblyCondition = new GH_Condition<IAssembly>();
      // The new wrapper only gives GetData a target. If input 0 has no data, the method returns
      // before anything is built, so the output stays empty for that iteration.
      if (!DA.GetData(0, ref assemblyCondition))
        return;

      var condition = new RenraNex.Conditions.Members.AssemblyProxy(assemblyCondition.Value);
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("C1D8E53B-024E-4D34-B621-03A0F3B8E572");
  }
}
