// Fluent combinators on conditions.
using STUDIO.Core.Conditions.Primitives;

namespace STUDIO.Core.Conditions
{
    public static class ConditionExtensions
    {
        /// <summary>Both conditions must hold.</summary>
        public static ICondition<T> And<T>(this ICondition<T> condition, ICondition<T> other)
            => new AndCondition<T>(condition, other);

        /// <summary>At least one of the conditions must hold.</summary>
        public static ICondition<T> Or<T>(this ICondition<T> condition, ICondition<T> other)
            => new OrCondition<T>(condition, other);

        /// <summary>The condition must not hold.</summary>
        public static ICondition<T> Not<T>(this ICondition<T> condition)
            => new NotCondition<T>(condition);

        /// <summary>The values for which the condition holds, in their order.</summary>
        public static IEnumerable<T> Filter<T>(this ICondition<T> condition, IEnumerable<T> values)
            => values.Where(condition.Check);
    }
}
