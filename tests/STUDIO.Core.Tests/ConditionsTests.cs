// Conditions, changes and comparers as the GH components and RenraNex combine them.
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Comparers;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Factories;
using STUDIO.Core.Conditions.Primitives;
using Xunit;

namespace STUDIO.Core.Tests
{
    /// <summary>
    /// Each test builds its own subjects, except the shared Parts array, which the tests only read.
    /// Truth, OrderBy and Check leave it unchanged.
    /// </summary>
    public class ConditionsTests
    {
        /// <summary>
        /// A test subject for the conditions, changes and comparers. Host stays null unless it is
        /// set, and Children starts empty, so a part that is only named and sized has nothing to
        /// reach through.
        /// </summary>
        public class Part
        {
            public string Name { get; set; }
            public double Length { get; set; }
            public Part Host { get; set; }
            public List<Part> Children { get; } = new List<Part>();
        }

        /// <summary>
        /// The comparison is strict, so a part exactly Min long fails. Scale multiplies the
        /// threshold, so scaling by 25.4 turns a Min of 10 into 254.
        /// </summary>
        public class LongerThan : Condition<Part>
        {
            public double Min { get; set; }
            public LongerThan(double min) { Min = min; }
            public override bool Check(Part value) => value.Length > Min;
            public override void Scale(double factor) => Min *= factor;
        }

        public class NameStartsWith : Condition<Part>
        {
            public string Prefix { get; set; }
            public NameStartsWith(string prefix) { Prefix = prefix; }
            /// <summary>
            /// This is an ordinal-free, case-sensitive prefix test. The class has no Scale
            /// override, so only the length threshold reacts to scaling in the fluent test.
            /// </summary>
            public override bool Check(Part value) => value.Name.StartsWith(Prefix);
        }

        // A condition on object: through contravariance it also applies to parts.
        public class IsNotNull : Condition<object>
        {
            /// <summary>
            /// This holds for every part in Parts, so joining it to an and-condition leaves the
            /// truth table unchanged.
            /// </summary>
            public override bool Check(object value) => value != null;
        }

        public class HostProxy : ProxyCondition<Part, Part>
        {
            public HostProxy(ICondition<Part> condition) : base(condition) { }
            /// <summary>
            /// The inner condition is tested against the host, not against the part passed to
            /// Check.
            /// </summary>
            protected override Part GetProxy(Part value) => value.Host;
        }

        /// <summary>
        /// The checker is applied over the children according to MatchType. With the three-argument
        /// constructor, only the children that pass the selector are considered.
        /// </summary>
        public class ChildrenProxy : MultiProxyCondition<Part, Part>
        {
            public ChildrenProxy(ICondition<Part> selector, ICondition<Part> checker, MatchType matchType) : base(selector, checker, matchType) { }
            public ChildrenProxy(ICondition<Part> checker, MatchType matchType) : base(checker, matchType) { }
            protected override IEnumerable<Part> GetProxies(Part value) => value.Children;
        }

        // All four combinations of "long" (> 10) and "named S...".
        private static readonly Part[] Parts =
        {
            new Part { Name = "S1", Length = 20 },
            new Part { Name = "S2", Length = 5 },
            new Part { Name = "T1", Length = 20 },
            new Part { Name = "T2", Length = 5 },
        };

        /// <summary>
        /// The condition is evaluated through the untyped interface over Parts in array order. Each
        /// result therefore reads as S1, S2, T1, T2.
        /// </summary>
        private static bool[] Truth(ICondition c) => Parts.Select(p => c.Check(p)).ToArray();

        [Fact]
        public void FactoryAndOrNotTruthTables()
        {
            // Untyped, as GH passes them; the object condition joins through contravariance.
            var conditions = new List<ICondition> { new LongerThan(10), new NameStartsWith("S"), new IsNotNull() };

            // Only S1 is both longer than 10 and named S, and IsNotNull passes all four parts,
            // which gives true, false, false, false.
            var and = ConditionFactory.CreateAndCondition(conditions);
            // The combined condition has to accept parts even though one of its inputs is a
            // condition on object.
            Assert.IsAssignableFrom<ICondition<Part>>(and);
            Assert.Equal(new[] { true, false, false, false }, Truth(and));

            // Take(2) drops IsNotNull. The or-condition fails only for T2, which is 5 long and
            // named T.
            var or = ConditionFactory.CreateOrCondition(conditions.Take(2));
            Assert.Equal(new[] { true, true, true, false }, Truth(or));

            var notOr = ConditionFactory.CreateNotCondition(or);
            Assert.IsAssignableFrom<ICondition<Part>>(notOr);
            // Negating the or-condition flips each entry, so only T2 passes.
            Assert.Equal(new[] { false, false, false, true }, Truth(notOr));

            // The fluent forms agree, and Scale reaches the inner conditions (inches -> mm).
            ICondition<Part> fluent = new LongerThan(10).And(new NameStartsWith("S").Not());
            // This is long and not named S. Only T1 (20, T) qualifies.
            Assert.Equal(new[] { false, false, true, false }, Truth(fluent));
            // Scaling passes through the And and Not wrappers to LongerThan, raising its threshold
            // to 254. Every part is at most 20 long, so the next check expects all false.
            fluent.Scale(25.4);
            Assert.Equal(new[] { false, false, false, false }, Truth(fluent));

            // Conditions on unrelated subjects cannot be combined.
            Assert.Throws<ArgumentException>(() => ConditionFactory.CreateAndCondition(new List<ICondition> { new LongerThan(1), new TrueCondition<string>() }));
        }

        [Fact]
        public void ProxyConditionsReachTheProxiedValue()
        {
            // The host (30, H) and the part (1, P) differ in both length and name. Every host
            // check therefore gives a different answer than the same check made directly on the
            // part.
            var host = new Part { Name = "H", Length = 30 };
            var part = new Part { Name = "P", Length = 1, Host = host };
            // The host's 30 exceeds 10, even though the part's own length of 1 would fail.
            Assert.True(new HostProxy(new LongerThan(10)).Check(part));
            // The host is named H, so the test fails even though the part's own name starts with
            // P.
            Assert.False(new HostProxy(new NameStartsWith("P")).Check(part));

            // The children are 20, 5 and 2 long, so exactly one of them exceeds 10.
            part.Children.AddRange(new[] { new Part { Name = "S1", Length = 20 }, new Part { Name = "S2", Length = 5 }, new Part { Name = "T1", Length = 2 } });
            var longer = new LongerThan(10);
            // MatchType as the GH components cast it: 0 = None, 1 = Any, 2 = All.
            Assert.False(new ChildrenProxy(longer, (MatchType)0).Check(part));
            // S1, at 20, is enough for Any. The None check above fails for the same child.
            Assert.True(new ChildrenProxy(longer, (MatchType)1).Check(part));
            // S2 and T1 are not longer than 10, so All fails.
            Assert.False(new ChildrenProxy(longer, (MatchType)2).Check(part));
            // Every child is longer than 1, so All passes.
            Assert.True(new ChildrenProxy(new LongerThan(1), (MatchType)2).Check(part));

            // The selector narrows the proxies before the match: among the S children, not all are long.
            var sChildren = new NameStartsWith("S");
            // The selector keeps S1 and S2 and drops T1. S2, at 5, is not over 10, so All fails.
            Assert.False(new ChildrenProxy(sChildren, longer, MatchType.All).Check(part));
            // Both S children (20 and 5) exceed 4. T1, at 2, would fail, but the selector has
            // already removed it.
            Assert.True(new ChildrenProxy(sChildren, new LongerThan(4), MatchType.All).Check(part));

            // No proxies: None and All pass, Any fails.
            var lone = new Part { Name = "L" };
            // The lone part has no children. None and All hold trivially, while Any needs at least
            // one match.
            Assert.True(new ChildrenProxy(longer, MatchType.None).Check(lone));
            Assert.True(new ChildrenProxy(longer, MatchType.All).Check(lone));
            Assert.False(new ChildrenProxy(longer, MatchType.Any).Check(lone));

            // Scaling the proxy condition scales the proxied condition.
            var proxy = new HostProxy(new LongerThan(10));
            // The inner threshold becomes 10 × 5 = 50, and the host's 30 no longer passes.
            proxy.Scale(5);
            Assert.False(proxy.Check(part));
        }

        /// <summary>
        /// Changes mutate the part in place and return nothing, so a composite's result depends on
        /// step order.
        /// </summary>
        public class Multiply : Change<Part>
        {
            private readonly double _f;
            public Multiply(double f) { _f = f; }
            public override void Apply(Part value) => value.Length *= _f;
        }

        public class Add : Change<Part>
        {
            private readonly double _d;
            public Add(double d) { _d = d; }
            public override void Apply(Part value) => value.Length += _d;
        }

        [Fact]
        public void CompositeAndConditionalChangesApplyInOrder()
        {
            var part = new Part { Name = "S", Length = 1 };
            // The steps run in array order: double first, then add 3.
            new CompositeChange<Part>(new IChange<Part>[] { new Multiply(2), new Add(3) }).Apply(part);
            Assert.Equal(5, part.Length);                     // (1 * 2) + 3, not (1 + 3) * 2

            // Untyped, as the GH composite component builds it.
            var composite = CompositeChangeFactory.Create(new List<IChange> { new Add(3), new Multiply(2) });
            // The untyped factory keeps list order. It starts from the 5 left by the previous
            // composite.
            composite.Apply(part);
            Assert.Equal(16, part.Length);                    // (5 + 3) * 2
            // An empty list yields NoChange rather than an empty composite.
            Assert.IsType<NoChange>(CompositeChangeFactory.Create(new List<IChange>()));

            // Gated by a condition, only values that pass are changed.
            var grow = new Add(100).When(new NameStartsWith("S"));
            // The gate is checked on each Apply. The part named S is changed, and the part named T
            // is left alone.
            var other = new Part { Name = "T", Length = 1 };
            grow.Apply(part); grow.Apply(other);
            // 16 + 100 = 116.
            Assert.Equal(116, part.Length);
            Assert.Equal(1, other.Length);

            // The factory form (a change wrapped by a GH condition), inside a composite: the gate
            // sees the value as changed by the steps before it.
            var gated = (IChange<Part>)ConditionalChangeFactory.Create(new Multiply(10), new LongerThan(5));
            // The cast gives the factory result the typed form that CompositeChange<Part> takes.
            var p = new Part { Name = "X", Length = 1 };
            // The same gated instance appears twice. Each time, its gate reads the length left by
            // the steps before it.
            new CompositeChange<Part>(new[] { gated, new Add(5), gated }).Apply(p);
            // Traced: 1 is not over 5, so it stays 1. Adding 5 gives 6. Then 6 is over 5, so it
            // becomes 60.
            Assert.Equal(60, p.Length);                       // 1 (gate fails), 6, then 60
            // A condition on strings cannot gate a change on parts, so the factory throws.
            Assert.Throws<ArgumentException>(() => ConditionalChangeFactory.Create(new Multiply(2), new TrueCondition<string>()));
        }

        private class ByLength : IComparer<Part>
        {
            /// <summary>
            /// Orders ascending by length, using double.CompareTo.
            /// </summary>
            public int Compare(Part x, Part y) => x.Length.CompareTo(y.Length);
        }

        // Compares anything by its string form; applies to parts through contravariance.
        private class ByName : IComparer<object>
        {
            /// <summary>
            /// Both arguments are cast to Part and compared by Name ordinally. It therefore sorts
            /// only parts, despite its object signature.
            /// </summary>
            public int Compare(object x, object y) => string.CompareOrdinal(((Part)x).Name, ((Part)y).Name);
        }

        [Fact]
        public void ThenByAndReverseComparers()
        {
            // Length decides first, and name breaks ties. The name comparer on object is accepted
            // for parts.
            var thenBy = (IComparer<Part>)ComparerHelpers.CreateThenByComparer(new object[] { new ByLength(), new ByName() });
            var sorted = Parts.OrderBy(p => p, thenBy).Select(p => p.Name).ToArray();
            // The 5-long S2 and T2 come before the 20-long S1 and T1, with S before T within each
            // tie.
            Assert.Equal(new[] { "S2", "T2", "S1", "T1" }, sorted);

            var reversed = (IComparer<Part>)ComparerHelpers.CreateReverseComparer(thenBy);
            // Reversing the whole key gives T1, S1, T2, S2.
            Assert.Equal(Enumerable.Reverse(sorted), Parts.OrderBy(p => p, reversed).Select(p => p.Name));

            // Reversing only the second key.
            var mixed = (IComparer<Part>)ComparerHelpers.CreateThenByComparer(new object[] { new ByLength(), ComparerHelpers.CreateReverseComparer(new ByName()) });
            // Lengths stay ascending, while names within equal lengths run descending: T before S.
            Assert.Equal(new[] { "T2", "S2", "T1", "S1" }, Parts.OrderBy(p => p, mixed).Select(p => p.Name));
        }
    }
}
