/*
 * Shifts the axis initializer of an InitializeAxisContext sideways; subclasses choose the amount
 * and call Offset from Apply.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Pipeline.Members.AxisInitializers;
using STUDIO.Core.Geometry.Rays.LineStrategies;

namespace RenraNex.Regions.Modifiers
{
    public abstract class AxisOffseterBase : ModifierBase, IAxisInitializeModifier
    {
        public abstract void Apply(InitializeAxisContext c);

        protected void Offset(InitializeAxisContext c, double offset, IRayLineStrategy replacementLineStrategy)
        {
            // A zero offset leaves any initializer untouched, including one that is not a ray.
            if (offset == 0) return;

            if (c.Initializer is RayAxisInitializer rai)
            {
                rai.Ray = rai.Ray.Offset(offset);
            }
            else
            {
                // Any other initializer is turned into a ray and offset, then replaced by a ray
                // initializer that uses the supplied strategy.
                var ray = c.Initializer.ToRay().Offset(offset);
                c.Initializer = new RayAxisInitializer(ray, replacementLineStrategy);
            }
        }
    }
}
