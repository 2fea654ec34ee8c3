// Logical combinations of conditions.
namespace STUDIO.Core.Conditions.Primitives
{
    /// <summary>Passes when every inner condition passes (an empty list passes).</summary>
    [Serializable]
    public class AndCondition<T> : Condition<T>
    {
        /// <summary>
        /// Either constructor leaves this as an empty list rather than null. Check and Scale walk
        /// it in list order.
        /// </summary>
        public List<ICondition<T>> Conditions { get; set; } = new List<ICondition<T>>();

        public AndCondition()
        {
        }

        public AndCondition(params ICondition<T>[] conditions)
        {
            Conditions.AddRange(conditions);
        }

        /// <summary>
        /// All stops at the first failing condition, so later ones are not evaluated. An empty list
        /// yields true.
        /// </summary>
        public override bool Check(T value) => Conditions.All(c => c.Check(value));

        /// <summary>
        /// Forwards the factor to every inner condition so nested size-based conditions rescale
        /// with a unit change. An Area condition inside squares the factor itself.
        /// </summary>
        public override void Scale(double factor)
        {
            foreach (var c in Conditions) c.Scale(factor);
        }

        public override string ToString() => "And(" + string.Join(", ", Conditions) + ")";
    }

    /// <summary>Passes when at least one inner condition passes (an empty list fails).</summary>
    [Serializable]
    public class OrCondition<T> : Condition<T>
    {
        public List<ICondition<T>> Conditions { get; set; } = new List<ICondition<T>>();

        public OrCondition()
        {
        }

        public OrCondition(params ICondition<T>[] conditions)
        {
            Conditions.AddRange(conditions);
        }

        /// <summary>
        /// Any stops at the first passing condition. An empty list yields false.
        /// </summary>
        public override bool Check(T value) => Conditions.Any(c => c.Check(value));

        public override void Scale(double factor)
        {
            foreach (var c in Conditions) c.Scale(factor);
        }

        public override string ToString() => "Or(" + string.Join(", ", Conditions) + ")";
    }

    /// <summary>Passes when the inner condition fails.</summary>
    [Serializable]
    public class NotCondition<T> : Condition<T>
    {
        public ICondition<T> Condition { get; set; }

        public NotCondition(ICondition<T> condition)
        {
            Condition = condition;
        }

        public override bool Check(T value) => !Condition.Check(value);

        /// <summary>
        /// Negation does not change what the inner test measures, so the factor passes straight
        /// through.
        /// </summary>
        public override void Scale(double factor) => Condition.Scale(factor);

        public override string ToString() => "Not(" + Condition + ")";
    }
}
