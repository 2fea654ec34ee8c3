/*
 * Turns an IItemAccessor lookup into one expression: when TryGet fails, OrNull returns null for
 * reference types and OrNullable returns an empty Nullable for value types.
 */
using STUDIO.GH.Components.Keyed.Accessors;

namespace STUDIO.GH.Components.Keyed
{
    public static class AccessorExtensions
    {
        public static T OrNull<T>(this IItemAccessor<T> accessor)
            where T : class
        {
            return accessor.TryGet(out T value) ? value : null;
        }
        public static T? OrNullable<T>(this IItemAccessor<T> accessor)
            where T : struct
        {
            return accessor.TryGet(out T value) ? value : null;
        }
    }
}
