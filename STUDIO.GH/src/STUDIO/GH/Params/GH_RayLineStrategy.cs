/*
 * Wraps an IRayLineStrategy so Grasshopper can pass it between components; it counts as valid
 * whenever a strategy is set, and Duplicate wraps the same strategy instance again rather than
 * copying it.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;

namespace STUDIO.GH.Params
{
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

        public override IGH_Goo Duplicate() => new GH_RayLineStrategy(Value);

        public override string ToString() => Value.ToString();
    }
}
