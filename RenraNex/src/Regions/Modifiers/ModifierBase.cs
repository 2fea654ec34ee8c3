/*
 * Common base for member modifiers; Scale does nothing unless a subclass overrides it to rescale
 * its own lengths.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Regions.Builders;
using STUDIO.Core.CustomAttributes;

namespace RenraNex.Regions.Modifiers
{
    public abstract class ModifierBase : IMemberModifier
    {
        public virtual void Scale(double factor) { }
    }
}
