/*
 * View model for a composite step: casts the wrapped step back to ICompositeStep and keeps its own
 * collection of child view models.
 */
using System.Collections.ObjectModel;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.ViewModels
{
    public class CompositeStepViewModel<TOp> : StepViewModel<TOp>
    {
        public new ICompositeStep<TOp> Step => (ICompositeStep<TOp>)base.Step;
        public ObservableCollection<StepViewModel<TOp>> Children { get; } = new();

        public CompositeStepViewModel(ICompositeStep<TOp> step) : base(step) { }
    }
}
