/*
 * Wraps an IRegionStrategy for Grasshopper. Validity is only a null check.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;
using RenraNex.Regions;

namespace RenraNexGH.Params
{
  public class GH_RegionStrategy : GH_RenraNexObjectGoo<IRegionStrategy>
  {
    public override bool IsValid => Value != null;

    public override string TypeName => "RegionStrategy";
    
    public override string TypeDescription => "RenraNex Region Strategy";

    public GH_RegionStrategy() { }

    public GH_RegionStrategy(IRegionStrategy strategy)
    {
      Value = strategy;
    }
    
    /// <summary>
    /// Shares the same strategy instance instead of copying it.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return new GH_RegionStrategy(this.Value);
    }
  }
}
