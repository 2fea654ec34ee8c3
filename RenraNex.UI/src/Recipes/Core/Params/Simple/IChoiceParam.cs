/*
 * A parameter that lists its options untyped and exposes a selected option that can be read and
 * set, with property-change notification.
 */
using System.ComponentModel;
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Simple;

public interface IChoiceParam : IParam, INotifyPropertyChanged
{
	IReadOnlyList<IChoiceOption> OptionsUntyped { get; }

	IChoiceOption SelectedOption { get; set; }
}
