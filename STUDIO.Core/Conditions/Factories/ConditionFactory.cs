// Builds typed And/Or/Not conditions from untyped conditions.
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Reflection;

namespace STUDIO.Core.Conditions.Factories
{
    /// <summary>
    /// Combines untyped conditions: the common subject type T is found at run time (the most
    /// derived type every condition accepts) and the matching AndCondition&lt;T&gt; etc. is built.
    /// </summary>
    public static class ConditionFactory
    {
        private static readonly Type OpenType = typeof(ICondition<>);

        public static ICondition CreateAndCondition(IEnumerable<ICondition> conditions)
            => Combine(typeof(AndCondition<>), conditions);

        public static ICondition CreateOrCondition(IEnumerable<ICondition> conditions)
            => Combine(typeof(OrCondition<>), conditions);

        public static ICondition CreateNotCondition(ICondition condition)
        {
            var t = GenericFactory.FindMostDerivedInputType(new object[] { condition }, OpenType);
            return (ICondition)GenericFactory.NewClosed(typeof(NotCondition<>), new[] { t },
                new[] { OpenType.MakeGenericType(t) }, condition);
        }

        private static ICondition Combine(Type openCondition, IEnumerable<ICondition> conditions)
        {
            var list = conditions.Cast<object>().ToList();
            var t = GenericFactory.FindMostDerivedInputType(list, OpenType);
            var typed = GenericFactory.GetAssignableList(list, OpenType, t);
            if (typed.Count != list.Count)
                throw new ArgumentException($"Not all conditions apply to {t.Name}.", nameof(conditions));

            var array = Array.CreateInstance(OpenType.MakeGenericType(t), typed.Count);
            typed.CopyTo(array, 0);
            return (ICondition)GenericFactory.NewClosed(openCondition, new[] { t }, new[] { array.GetType() }, array);
        }
    }
}
