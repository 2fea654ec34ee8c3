// Constant conditions.
namespace STUDIO.Core.Conditions.Primitives
{
    /// <summary>Passes every value (the default "no filter" condition).</summary>
    [Serializable]
    public class TrueCondition<T> : Condition<T>
    {
        public TrueCondition()
        {
        }

        public override bool Check(T value) => true;

        public override string ToString() => "True";
    }

    /// <summary>Passes no value.</summary>
    [Serializable]
    public class FalseCondition<T> : Condition<T>
    {
        public FalseCondition()
        {
        }

        public override bool Check(T value) => false;

        public override string ToString() => "False";
    }
}
