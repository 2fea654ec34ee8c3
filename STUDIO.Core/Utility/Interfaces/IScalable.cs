// Mixin interfaces for copying and rescaling objects.
namespace STUDIO.Core.Utility.Interfaces
{
    /// <summary>An object whose lengths can be multiplied by a factor (e.g. on a unit change).</summary>
    public interface IScalable
    {
        void Scale(double factor);
    }

    /// <summary>An object that can make an independent copy of itself.</summary>
    public interface IPrototype<out T>
    {
        T Duplicate();
    }
}
