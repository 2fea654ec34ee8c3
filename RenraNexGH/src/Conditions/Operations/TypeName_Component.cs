/*
 * Creates a TypeName operation condition from a single text input and outputs it untyped. Matching
 * an operation against the name happens inside TypeName.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Operations
{
  public class TypeName_Component : STUDIOLicensedComponent
  {
    public TypeName_Component() : base("(Operation) Type Name", "Type", "Condition that checks whether an operation is a specific type", "RenraNex", "Conditions") { }

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Type Name", "N", "Type name", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string typeName = "";
      // Input N has no registered default, and this read is not checked. If no text arrives, the
      // solve does not stop, and the condition receives typeName's initial value.
      DA.GetData(0, ref typeName);
      var condition = new RenraNex.Conditions.Operations.TypeName(typeName);
      DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    /// <summary>
    /// Grasshopper uses this GUID to find the component in saved definitions, so it must stay the
    /// same.
    /// </summary>
    public override Guid ComponentGuid => new Guid("D4649B9C-A5A9-4413-89E7-88E5DB93375C");
  }
}
