/*
 * Configures a PriorityByDirection modifier from a primary direction, a priority range and an
 * absolute flag. The Rhino vector and interval are converted to their STUDIO counterparts before
 * the modifier is wrapped as output.
 */
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Builders.Modifiers;
using System.Drawing;
using STUDIO.GH.Utility.Extensions;
using Rhino.Geometry;
using Grasshopper.Kernel;

namespace RenraNexGH.Regions.Builders
{
  public class PriorityByDirection_Component : STUDIOLicensedComponent
  {
    public PriorityByDirection_Component() : base("[MOD] Priority By Direction",
          "DirPrior",
          "Set member priority based on its axis direction",
          "RenraNex",
          "04_Regions")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.septenary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Each input has a default (the Y axis, 0 to 10, true), so the component solves even when
      // nothing is connected.
      pManager.AddVectorParameter("Primary Direction", "D", "Primary direction, relative to region plane.", GH_ParamAccess.item, new Vector3d(0, 1, 0));
      pManager.AddIntervalParameter("Priority Range", "R", "Range of priority values to apply", GH_ParamAccess.item, new Interval(0, 10));
      pManager.AddBooleanParameter("Absolute", "A", "Priority is calculated based on axis dot product with primary direction. This property controls whether the absolute or real value of the dot product should be used.", GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Vector3d.Unset marks the direction as not yet read. It is never used, because a failed
      // read returns before the modifier is built.
      Vector3d primaryDirection = Vector3d.Unset;
      Interval domain = new Interval(0, 10);
      bool absolute = true;

      // If any read fails, the method returns early and the output is left without data.
      if (!DA.GetData(0, ref primaryDirection)) return;
      if (!DA.GetData(1, ref domain)) return;
      if (!DA.GetData(2, ref absolute)) return;

      // Direction and range are converted with ToStudioVector3d and ToStudioDomain, so the
      // modifier receives STUDIO types rather than Rhino ones.
      PriorityByDirection modifier = new PriorityByDirection(primaryDirection.ToStudioVector3d(), domain.ToStudioDomain(), absolute);

      DA.SetData(0, new GH_RegionMemberModifier(modifier));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override System.Guid ComponentGuid => new System.Guid("F3FF4D32-98F1-4502-9A8B-88C46D822BC9");
  }



}
