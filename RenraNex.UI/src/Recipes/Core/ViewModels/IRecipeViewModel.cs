/*
 * The view model of a recipe editor: an observable list of step view models, a selection over them
 * with a change event, and editing operations on that selection, three of which are also exposed
 * as commands.
 */
using System.Collections.ObjectModel;
using RenraNex.UI.Recipes.Core.Steps;
using RenraNex.UI.MemberTrees.Utilities;

namespace RenraNex.UI.Recipes.Core.ViewModels;

public interface IRecipeViewModel<TOp>
{
	ObservableCollection<StepViewModel<TOp>> Steps { get; }
	IReadOnlyList<StepViewModel<TOp>> Selected { get; }
	event EventHandler? SelectedStepsChanged;
	void SelectOnly(StepViewModel<TOp> vm);
	void ToggleSelect(StepViewModel<TOp> vm);
	void ClearSelection();
	/// <summary>
	/// The index is optional, and null means that no position is given.
	/// </summary>
	void Add(IStep<TOp> step, int? index = null);
	void RemoveSelected();
	void MoveSelected(int delta);
	void DuplicateSelected();
	void Clear();
	RelayCommand RemoveCmd { get; }
	RelayCommand MoveUpCmd { get; }
	RelayCommand MoveDownCmd { get; }
	RelayCommand DuplicateCmd { get; }
	/// <summary>
	/// Compile and LoadRecipe convert in opposite directions between the step list and a list of
	/// ops.
	/// </summary>
	IReadOnlyList<TOp> Compile();
	void LoadRecipe(IEnumerable<TOp> ops);
}
