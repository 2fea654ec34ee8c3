// Builds typed composite and conditional changes from untyped changes and conditions.
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.Core.Reflection;

namespace STUDIO.Core.Changes
{
    public static class CompositeChangeFactory
    {
        private static readonly Type OpenType = typeof(IChange<>);

        /// <summary>
        /// A CompositeChange&lt;T&gt; over the changes, T being the most derived type all of them
        /// accept; no changes give a NoChange.
        /// </summary>
        public static IChange Create(IEnumerable<IChange> changes)
        {
            var list = changes?.Where(c => c != null).Cast<object>().ToList() ?? new List<object>();
            if (list.Count == 0) return new NoChange();

            var t = GenericFactory.FindMostDerivedInputType(list, OpenType);
            var typed = GenericFactory.GetAssignableList(list, OpenType, t);
            if (typed.Count != list.Count)
                throw new ArgumentException($"Not all changes apply to {t.Name}.", nameof(changes));

            var enumerableType = typeof(IEnumerable<>).MakeGenericType(OpenType.MakeGenericType(t));
            return (IChange)GenericFactory.NewClosed(typeof(CompositeChange<>), new[] { t }, new[] { enumerableType }, typed);
        }
    }

    public static class ConditionalChangeFactory
    {
        /// <summary>
        /// A ConditionalChange&lt;T&gt; for the most derived T that both the change and the
        /// condition accept.
        /// </summary>
        public static IChange Create(IChange change, ICondition condition)
        {
            var candidates = GenericFactory.GetDeclaredTypeArguments(change, typeof(IChange<>))
                .Concat(GenericFactory.GetDeclaredTypeArguments(condition, typeof(ICondition<>)))
                .Distinct()
                .Where(t => typeof(IChange<>).MakeGenericType(t).IsInstanceOfType(change)
                         && typeof(ICondition<>).MakeGenericType(t).IsInstanceOfType(condition))
                .ToList();
            if (candidates.Count == 0)
                throw new ArgumentException(
                    $"The condition ({condition?.GetType().Name}) does not apply to what the change ({change?.GetType().Name}) changes.");

            var t = candidates.Aggregate((best, c) => best.IsAssignableFrom(c) ? c : best);
            return (IChange)GenericFactory.NewClosed(typeof(ConditionalChange<>), new[] { t },
                new[] { typeof(IChange<>).MakeGenericType(t), typeof(ICondition<>).MakeGenericType(t) },
                change, condition);
        }
    }
}
