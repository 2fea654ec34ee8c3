/*
 * Grasshopper goo wrapper around an IRegionStrategy, valid whenever it holds a non-null strategy
 * and displayed through the strategy's own ToString.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Params;
using RenraNex.Regions;
using RenraNex.Projects;
using RenraNex.Members;

namespace RenraNexGH.Params
{
  public class RegionStrategy_GH : GH_Goo<IRegionStrategy>
  {
    public override bool IsValid
    {
      get { return Value != null; }
    }

    public override string TypeName
    {
      get { return "RegionStrategyGH"; }
    }

    public override string TypeDescription
    {
      get { return "RenraNex Region Strategy"; }
    }

    public RegionStrategy_GH() { }

    public RegionStrategy_GH(IRegionStrategy strategy) { Value = strategy; }

    public override IGH_Goo Duplicate()
    {
      // The new wrapper holds the same strategy object; the strategy itself is not copied.
      return new RegionStrategy_GH(Value);
    }

    public override string ToString() { return Value.ToString(); }
  }

}
