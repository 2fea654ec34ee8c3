// Fluent combinators on changes.
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;

namespace STUDIO.Core.Changes
{
    public static class ChangeExtensions
    {
        /// <summary>Gates the change by a condition.</summary>
        public static ConditionalChange<T> When<T>(this IChange<T> change, ICondition<T> condition)
            => new ConditionalChange<T>(change, condition);

        /// <summary>Applies this change, then the other.</summary>
        public static CompositeChange<T> And<T>(this IChange<T> change, IChange<T> other)
            => new CompositeChange<T>(new[] { change, other });
    }
}
