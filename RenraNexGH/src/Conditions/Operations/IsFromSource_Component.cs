/*
 * Creates an IsFromSource operation condition from an integer source code. The code is cast to
 * OperationSource, and the resulting condition is placed on the untyped output 0.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Operations
{
  public class IsFromSource_Component : STUDIOLicensedComponent
  {
    public IsFromSource_Component() : base("(Operation) Is From Source", "OpSrc", "Condition that checks whether an operation is from a kind of source", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Source", "S", "Type of source. 0 = User, 1 = Member, 2 = Connection, 3 = Assembly, 4 = Marker.", GH_ParamAccess.item, 0);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int sourceInt = 0;
      // The return value is ignored, so without data sourceInt stays 0, the same as the registered
      // default. The cast is direct, so a code selects the OperationSource member with that
      // underlying value. For example, 2 picks the member whose value is 2.
      DA.GetData(0, ref sourceInt);
      var condition = new RenraNex.Conditions.Operations.IsFromSource((RenraNex.Operations.OperationSource)sourceInt);
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("E58312D1-4BBB-4CFB-8901-E6942D42E6A4");
  }
}
