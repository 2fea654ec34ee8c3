using STUDIO.GH.Components.Keyed.Accessors;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;

namespace STUDIO.GH.Components.Keyed.Extensions
{
    /// <summary>
    /// Defaults for optional condition inputs. An absent or null condition becomes an explicit
    /// always-true or always-false condition, so callers never have to handle null.
    /// </summary>
    public static class ConditionParamAccessExtensions
    {
        /// <summary>
        /// Extension method for GooItemAccessor to return a TrueCondition if no value is present
        /// </summary>
        /// <param name="accessor">The GooItemAccessor instance</param>
        /// <returns>The ICondition instance or a default TrueCondition</returns>
        public static ICondition<T> OrTrue<T>(this GooItemAccessor<GH_Condition<T>, ICondition<T>> accessor)
        {
            // No value covers an unwired input, a failed GetData and a null wrapped value. All
            // three fall back to TrueCondition.
            if (!accessor.HasValue)
                return new TrueCondition<T>();

            // HasValue is true here, so Get adds no "has no data" error.
            return accessor.Get();
        }

        /// <summary>
        /// Extension method for GooItemAccessor to return a FalseCondition if no value is present
        /// </summary>
        /// <param name="accessor">The GooItemAccessor instance</param>
        /// <returns>The ICondition instance or a default FalseCondition</returns>
        public static ICondition<T> OrFalse<T>(this GooItemAccessor<GH_Condition<T>, ICondition<T>> accessor)
        {
            // The same fallback as OrTrue, but with FalseCondition, so a missing condition blocks
            // the change instead of allowing it.
            if (!accessor.HasValue)
                return new FalseCondition<T>();

            // HasValue is true here, so Get adds no error.
            return accessor.Get();
        }
    }
}
