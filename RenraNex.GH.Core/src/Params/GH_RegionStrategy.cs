using Grasshopper.Kernel.Types;
using RenraNex.Regions;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Region strategy goo; display and casting beyond these members come from
    /// GH_RenraNexObjectGoo.
    /// </summary>
    public class GH_RegionStrategy : GH_RenraNexObjectGoo<IRegionStrategy>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "RegionStrategy";
        public override string TypeDescription => "RenraNex Region Strategy";

        public GH_RegionStrategy()
        {
        }

        public GH_RegionStrategy(IRegionStrategy strategy)
        {
            Value = strategy;
        }

        /// <summary>
        /// The copy shares the same strategy instance.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_RegionStrategy(Value);
    }
}
