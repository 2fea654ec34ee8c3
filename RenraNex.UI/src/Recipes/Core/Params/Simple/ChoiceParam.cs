/*
 * Param limited to a fixed list of options, each pairing a label with a value, and every write is
 * checked against that list. SelectedOption maps between the current value and its option by
 * default equality. The untyped interface members expose the same data as IChoiceOption.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.UI.Recipes.Core.Params.Simple
{
    public class ChoiceParam<T> : ParamBase<T>, IChoiceParam
    {
        public IReadOnlyList<IChoiceOption<T>> Options { get; }
        IReadOnlyList<IChoiceOption> IChoiceParam.OptionsUntyped
        {
            get
            {
                // A fresh copy is built on every read.
                var opts = new List<IChoiceOption>();
                opts.AddRange(Options.Cast<IChoiceOption>());
                return opts;
            }
        }

        public IChoiceOption<T> SelectedOption
        {
            // With duplicate values the first match wins; a value outside the options, such as a
            // constructor default that was never checked, throws here.
            get => Options.FirstOrDefault(o => EqualityComparer<T>.Default.Equals(o.Value, Value))
                   ?? throw new InvalidOperationException(
                       $"{nameof(ChoiceParam<T>)}<{typeof(T).Name}> has a {nameof(Value)} " +
                       "that is not in Options.");
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                // Selecting the option that is already current raises nothing.
                if (EqualityComparer<T>.Default.Equals(Value, value.Value)) return;

                Value = value.Value;
                // Only this setter raises SelectedOption; setting Value directly notifies Value
                // alone.
                Raise(nameof(SelectedOption));
            }
        }

        IChoiceOption IChoiceParam.SelectedOption
        {
            get => SelectedOption;
            set => SelectedOption = (IChoiceOption<T>)value;
        }

        public ChoiceParam(string name, string nick, string desc,
                           IEnumerable<T> choices, T @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden)
        {
            var options = new List<IChoiceOption<T>>();
            options.AddRange(
              choices.Select(c => new ChoiceOption<T>(c)));

            Options = options;
        }

        public ChoiceParam(string name, string nick, string desc,
                           IEnumerable<IChoiceOption<T>> choices, T @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden)
        {
            var options = new List<IChoiceOption<T>>();
            options.AddRange(choices);

            Options = options;
        }

        protected override void ApplyNewValue(T value)
        {
            // The check runs before storing, so an invalid value keeps the old one and raises no
            // event.
            if (!Options.Any(o => EqualityComparer<T>.Default.Equals(o.Value, value)))
                throw new ArgumentException($"Value '{value}' is not a valid option.", nameof(value));

            base.ApplyNewValue(value);
        }
    }
}
