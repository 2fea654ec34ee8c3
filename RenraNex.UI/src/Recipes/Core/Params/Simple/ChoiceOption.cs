/*
 * Pairs a label with a value for a choice list; both UntypedValue members return that same value.
 */
namespace RenraNex.UI.Recipes.Core.Params.Simple
{
    public class ChoiceOption<T> : IChoiceOption<T>
    {
        public string Label { get; }
        public T Value { get; }

        object IChoiceOption.UntypedValue => Value;
        T IChoiceOption<T>.UntypedValue => Value;

        public ChoiceOption(string label, T value)
        {
            Label = label;
            Value = value;
        }

        public ChoiceOption(T value)
        {
            // A null value gets an empty label.
            Label = value?.ToString() ?? "";
            Value = value;
        }
    }
}
