/*
 * Turns an item accessor's TryGet result into the item or null, with one overload for reference
 * types and one for value types.
 */
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Core.Components.Keyed
{
    public static class AccessorExtensions
    {
        public static T? OrNull<T>(this Accessors.IItemAccessor<T> a)
            where T : class
            => a.TryGet(out var item) ? item : null;

        public static T? OrNullable<T>(this Accessors.IItemAccessor<T> a)
            where T : struct
            => a.TryGet(out var item) ? item : null;
    }
}
