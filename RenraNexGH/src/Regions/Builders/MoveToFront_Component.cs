/*
 * Wraps a new MoveToFront modifier, built with its default constructor on each solve, as the
 * component's single output. There are no inputs to configure it.
 */
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Builders.Modifiers;
using System.Drawing;
using STUDIO.GH.Utility.Extensions;
using Grasshopper.Kernel;

namespace RenraNexGH.Regions.Builders
{
  public class MoveToFront_Component : STUDIOLicensedComponent
  {
    public MoveToFront_Component() : base("[MOD] Move To Front",
          "Front",
          "Moves a member from the center to the front face of the region",
          "RenraNex",
          "04_Regions")
    {
    }

    /// <summary>
    /// This uses the same seventh-group exposure as the other region modifier components.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.septenary;

    /// <summary>
    /// Left empty, because the modifier takes no settings from the canvas.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DA.SetData(0, new GH_RegionMemberModifier(new RenraNex.Regions.Builders.Modifiers.MoveToFront()));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    /// <summary>
    /// This GUID must stay fixed, and different from the Move To Back GUID, so saved definitions
    /// reload the right component.
    /// </summary>
    public override System.Guid ComponentGuid => new System.Guid("16405729-45E6-4172-A390-D87D6404B9E6");
  }



}
