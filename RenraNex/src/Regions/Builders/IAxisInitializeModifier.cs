/*
 * Describes a scalable member modifier applied to an axis initialization context.
 */
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Regions.Builders
{
    public interface IAxisInitializeModifier :
        IMemberModifier,
        IScalable
    {
        void Apply(InitializeAxisContext c);
    }
}
