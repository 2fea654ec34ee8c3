/*
 * A recipe step that holds an observable, editable collection of child steps.
 */
using System.Collections.ObjectModel;

namespace RenraNex.UI.Recipes.Core.Steps;

public interface ICompositeStep<TOp> : IStep<TOp>
{
	ObservableCollection<IStep<TOp>> Children { get; }
}
