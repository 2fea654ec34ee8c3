using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.LineStrategies;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Wraps an IRayLineStrategy as Grasshopper data that is valid whenever a strategy is held, and
    /// prints a fixed fallback text when empty.
    /// </summary>
    public class GH_RayLineStrategy : GH_Goo<IRayLineStrategy>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Ray Line Strategy";
        public override string TypeDescription => "Ray Line intersection strategy";


        public GH_RayLineStrategy() { }
        public GH_RayLineStrategy(IRayLineStrategy strategy)
        {
            Value = strategy;
        }

        /// <summary>
        /// The copy gets the same strategy reference, not a new strategy.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_RayLineStrategy(Value);

        public override string ToString()
        {
            return Value?.ToString() ?? "Null Ray Line Strategy";
        }
    }
}
