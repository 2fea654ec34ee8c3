/*
 * Publishes a ConcaveExtender as a region member modifier. It takes no inputs, so each solve wraps
 * a new ConcaveExtender built with its default constructor.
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
  public class ConcaveExtender_Component : STUDIOLicensedComponent
  {
    public ConcaveExtender_Component() : base("[MOD] Concave Extender",
          "ExConcave",
          "Extend member axis if angle with adjacent edge is concave",
          "RenraNex",
          "04_Regions")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.septenary;

    /// <summary>
    /// No inputs are registered, so nothing on the canvas configures the extender.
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
      // A new modifier instance is created on each solve rather than shared between solves.
      DA.SetData(0, new GH_RegionMemberModifier(new ConcaveExtender()));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    /// <summary>
    /// Saved definitions locate this component by the GUID, so it must not change.
    /// </summary>
    public override System.Guid ComponentGuid => new System.Guid("63125488-DA7A-4D26-BDA5-99D10DF042C1");
  }



}
