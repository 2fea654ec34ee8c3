/*
 * Wraps a child change so that it runs only when Condition accepts the value. When the check
 * fails, Apply returns without calling Child, and the value is left as it was.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.Commands
{
    public class ConditionalChange<T> : ChangeDecoratorBase<T>
    {
        public ICondition<T> Condition { get; set; }

        public ConditionalChange(IChange<T> child, ICondition<T> condition) : base(child)
        {
            Condition = condition;
        }

        public override void Apply(T value)
        {
            if(!Condition.Check(value))
                return;
            Child.Apply(value);
        }
    }
}
