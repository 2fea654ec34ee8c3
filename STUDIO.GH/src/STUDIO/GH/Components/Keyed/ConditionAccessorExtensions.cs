// OrTrue reachable from STUDIO.GH.Components.Keyed (RenraNex.GH change components import only this namespace).
// Typed on the accessor interface, so where Keyed.Extensions is also imported its exact-typed OrTrue is chosen.
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components.Keyed.Accessors;

namespace STUDIO.GH.Components.Keyed
{
    public static class ConditionAccessorExtensions
    {
        public static ICondition<T> OrTrue<T>(this IItemAccessor<ICondition<T>> accessor)
            => accessor.HasValue ? accessor.Get() : new TrueCondition<T>();
    }
}
