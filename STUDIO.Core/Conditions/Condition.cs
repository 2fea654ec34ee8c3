// Base class of typed conditions.
namespace STUDIO.Core.Conditions
{
    /// <summary>
    /// Base of typed conditions: subclasses implement Check(T) and, when they hold lengths, Scale.
    /// The untyped Check(object) forwards values of type T (and null) and rejects anything else.
    /// </summary>
    [Serializable]
    public abstract class Condition<T> : ICondition<T>
    {
        protected Condition()
        {
        }

        public abstract bool Check(T value);

        public virtual void Scale(double factor)
        {
        }

        bool ICondition.Check(object value)
        {
            if (value is T typed) return Check(typed);
            return value == null && Check(default);
        }
    }
}
