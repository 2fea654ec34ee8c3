/*
 * Shared base whose Scale does nothing unless a subclass overrides it.
 */
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Regions.Builders.Modifiers
{
    public abstract class ModifierBase : IMemberModifier
    {
        public virtual void Scale(double factor)
        {
            
        }
    }

}
