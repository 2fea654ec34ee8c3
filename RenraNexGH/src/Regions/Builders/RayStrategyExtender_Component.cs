/*
 * Builds a RayStrategyExtender from a required ray line strategy and from flags for extending at
 * the start, extending at the end and allowing shrinkage. It then wraps the extender as the
 * component's modifier output.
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
  public class RayStrategyExtender_Component : STUDIOLicensedComponent
  {
    public RayStrategyExtender_Component() : base("[MOD] Ray Strategy Extender",
          "ExRay",
          "Extend member axis with a ray line strategy",
          "RenraNex",
          "04_Regions")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.septenary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new RayLineStrategy_Param(), "Ray Line Strategy", "S", "Ray Line Strategy", GH_ParamAccess.item);
      // At Start and At End default to true and Difference defaults to false, so only the strategy
      // input must be connected to get a result.
      pManager.AddBooleanParameter("At Start", "S", "Extend at start", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("At End", "E", "Extend at end", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("Difference", "D", "If set to true, allows shrinking the member axis", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_RayLineStrategy lineStrategy = new GH_RayLineStrategy();
      bool extendAtStart = true;
      bool extendAtEnd = true;
      bool difference = false;

      // A failed read of the strategy or of either end flag stops the solve without setting the
      // output.
      if (!DA.GetData(0, ref lineStrategy)) return;
      if (!DA.GetData(1, ref extendAtStart)) return;
      if (!DA.GetData(2, ref extendAtEnd)) return;
      // The result of this read is not checked. The modifier is built with whatever the local
      // holds, which is false unless a value was read.
      DA.GetData(3, ref difference);

      // Difference is set through an object initializer after construction rather than passed to
      // the constructor.
      RayStrategyExtender modifier = new RayStrategyExtender(lineStrategy.Value, extendAtStart, extendAtEnd)
      {
        Difference = difference
      };

      DA.SetData(0, new GH_RegionMemberModifier(modifier));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override System.Guid ComponentGuid => new System.Guid("1DAD69B0-D6DD-4C57-BDC7-FE1510C044CE");
  }



}
