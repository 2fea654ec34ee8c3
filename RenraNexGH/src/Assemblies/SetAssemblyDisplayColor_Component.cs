/*
 * Sets a display colour on an assembly. The input is duplicated and rewrapped, the colour is
 * written to both the wrapper's DisplayColor and the assembly's Color, and the new wrapper is
 * output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Licensing;
using STUDIO.GH.Components;
using Grasshopper.Kernel.Types;
using RenraNex.Assemblies;
using RenraNexGH.Params;
using System.Drawing;

namespace RenraNexGH.Assemblies
{
  public class SetAssemblyDisplayColor_Component : STUDIOLicensedComponent
  {
    public SetAssemblyDisplayColor_Component()
      : base("Set Assembly Display Color",
        "Color",
        "Set Assembly Display Color",
        "RenraNex", "03_Assemblies")
    { }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Assembly_Param<IAssembly>(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
      pManager.AddColourParameter("Color", "C", "Display color for assembly", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new Assembly_Param<IAssembly>(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Assembly_GH assemblyGH = null;

      // LightGray is only a starting value. If no colour arrives, the method returns before any
      // output, so this default never reaches an assembly.
      System.Drawing.Color clr = System.Drawing.Color.LightGray;
      if (!DA.GetData(0, ref assemblyGH)) return;
      if (!DA.GetData(1, ref clr)) return;

      // The colour goes onto a copy of the assembly, so upstream holders of the same wrapper and
      // assembly keep theirs.
      assemblyGH = new Assembly_GH(assemblyGH.Value.Duplicate());
      // Both places are set so that code reading either the wrapper or the assembly it holds sees
      // the same colour.
      assemblyGH.DisplayColor = clr;
      assemblyGH.Value.Color = clr;

      DA.SetData(0, assemblyGH);
    }

    protected override System.Drawing.Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("85186cfa-8b6a-40cc-8520-a0574e9adb3f");
  }
}
