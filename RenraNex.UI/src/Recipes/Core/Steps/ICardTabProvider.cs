namespace RenraNex.UI.Recipes.Core.Steps;

using RenraNex.UI.Recipes.Core.ViewModels;
using RenraNex.UI.Recipes.Eto.Views;

/// <summary>
/// A step can implement this to contribute extra tabs for its row cards.
/// </summary>
public interface ICardTabProvider<TOp>
{
	/// <summary>
	/// Returns the extra tabs to show on the card of the given step view model.
	/// </summary>
	IEnumerable<CardTab> GetTabs(StepViewModel<TOp> vm);
}
