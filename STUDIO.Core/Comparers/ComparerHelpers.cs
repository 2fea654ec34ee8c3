// Comparer combinators over untyped comparers (values carried through Grasshopper).
using STUDIO.Core.Reflection;

namespace STUDIO.Core.Comparers
{
    public static class ComparerHelpers
    {
        private static readonly Type OpenType = typeof(IComparer<>);

        /// <summary>An IComparer&lt;T&gt; that orders the opposite way to the given IComparer&lt;T&gt;.</summary>
        public static object CreateReverseComparer(object comparer)
        {
            var t = GenericFactory.FindMostDerivedInputType(new[] { comparer }, OpenType);
            return GenericFactory.NewClosed(typeof(ReverseComparer<>), new[] { t },
                new[] { OpenType.MakeGenericType(t) }, comparer);
        }

        /// <summary>
        /// An IComparer&lt;T&gt; that uses the first comparer and, on ties, each next one in order.
        /// T is the most derived type all comparers accept.
        /// </summary>
        public static object CreateThenByComparer(IEnumerable<object> comparers)
        {
            var list = comparers.ToList();
            var t = GenericFactory.FindMostDerivedInputType(list, OpenType);
            var typed = GenericFactory.GetAssignableList(list, OpenType, t);
            if (typed.Count != list.Count)
                throw new ArgumentException($"Not all comparers compare {t.Name}.", nameof(comparers));
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(OpenType.MakeGenericType(t));
            return GenericFactory.NewClosed(typeof(ThenByComparer<>), new[] { t }, new[] { enumerableType }, typed);
        }
    }

    /// <summary>Reverses the order of an inner comparer.</summary>
    public class ReverseComparer<T> : IComparer<T>
    {
        public IComparer<T> Comparer { get; set; }

        public ReverseComparer(IComparer<T> comparer)
        {
            Comparer = comparer;
        }

        public int Compare(T x, T y) => Comparer.Compare(y, x);

        public override string ToString() => "Reverse(" + Comparer + ")";
    }

    /// <summary>Compares by the first comparer, breaking ties with the following ones in order.</summary>
    public class ThenByComparer<T> : IComparer<T>
    {
        public List<IComparer<T>> Comparers { get; set; }

        public ThenByComparer(IEnumerable<IComparer<T>> comparers)
        {
            Comparers = comparers.ToList();
        }

        public int Compare(T x, T y)
        {
            foreach (var comparer in Comparers)
            {
                var result = comparer.Compare(x, y);
                if (result != 0) return result;
            }
            return 0;
        }

        public override string ToString() => "ThenBy(" + string.Join(", ", Comparers) + ")";
    }
}
