// A change gated by a condition.
using STUDIO.Core.Conditions;

namespace STUDIO.Core.Changes.Abstractions
{
    /// <summary>Applies the inner change only to values that pass the condition (a null condition passes all).</summary>
    public class ConditionalChange<T> : IChange<T>
    {
        public IChange<T> Change { get; set; }

        public ICondition<T> Condition { get; set; }

        public ConditionalChange(IChange<T> change, ICondition<T> condition)
        {
            Change = change;
            Condition = condition;
        }

        public void Apply(T target)
        {
            if (Condition == null || Condition.Check(target))
                Change.Apply(target);
        }

        void IChange.Apply(object target) => Apply((T)target);
    }
}
