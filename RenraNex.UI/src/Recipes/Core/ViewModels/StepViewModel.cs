/*
 * Wraps one step for display, adding a title and expanded and selected flags, all set through the
 * base class's Set helper.
 */
using RenraNex.UI.MemberTrees.Utilities;     
using RenraNex.UI.Recipes.Core.Steps;         

namespace RenraNex.UI.Recipes.Core.ViewModels
{
    public class StepViewModel<TOp> : BindableBase
    {
        public IStep<TOp> Step { get; }

        private string _title;
        public string Title
        {
            get => _title;
            set => Set(ref _title, value);
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get => _isExpanded;
            set => Set(ref _isExpanded, value);
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set => Set(ref _isSelected, value);
        }

        public StepViewModel(IStep<TOp> step)
        {
            Step = step;
            // Title starts as the step's Name but is stored separately afterwards; changing Title
            // leaves the step's Name as it was.
            _title = step.Name;
        }
    }
}
