/*
 * Holds the ordered step view models that make up a recipe, tracks which are selected, and
 * converts the list to operations and back. Each editing method works from the Selected snapshot,
 * then refreshes the four commands; all except DuplicateSelected also raise SelectedStepsChanged.
 * The registry rebuilds steps from operations when loading or duplicating.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.MemberTrees.Utilities;                 // BindableBase, RelayCommand
using RenraNex.UI.Recipes.Core.Steps;         // StepRegistry, IStep
using RenraNex.UI.Recipes.Core.ViewModels;    // StepViewModel

namespace RenraNex.UI.Recipes.Core.ViewModels
{
    public class RecipeViewModel<TOp> : BindableBase, IRecipeViewModel<TOp>
        where TOp : STUDIO.Core.Utility.Interfaces.INamed
    {
        private readonly StepRegistry<TOp> _registry;

        public ObservableCollection<StepViewModel<TOp>> Steps { get; } = new();

        public RecipeViewModel(StepRegistry<TOp> registry)
        {
            _registry = registry;

            RemoveCmd = new RelayCommand(RemoveSelected, () => Selected.Count > 0);
            MoveUpCmd = new RelayCommand(() => MoveSelected(-1), CanMoveUp);
            MoveDownCmd = new RelayCommand(() => MoveSelected(+1), CanMoveDown);
            DuplicateCmd = new RelayCommand(DuplicateSelected, () => Selected.Count > 0);
        }

        /// <summary>
        /// Rebuilt on every read as a new list in collection order.
        /// </summary>
        public IReadOnlyList<StepViewModel<TOp>> Selected
            => Steps.Where(s => s.IsSelected).ToList();

        public event EventHandler? SelectedStepsChanged;

        // ------- API -------
        public void SelectOnly(StepViewModel<TOp> vm)
        {
            foreach (var s in Steps) s.IsSelected = ReferenceEquals(s, vm);
            OnSelectionChanged();
        }

        public void ToggleSelect(StepViewModel<TOp> vm)
        {
            vm.IsSelected = !vm.IsSelected;
            OnSelectionChanged();
        }

        public void ClearSelection()
        {
            foreach (var s in Steps) s.IsSelected = false;
            OnSelectionChanged();
        }

        public void Add(IStep<TOp> step, int? index = null)
        {
            var vm = new StepViewModel<TOp>(step);
            // An index from 0 to Count inclusive inserts at that position; null or out-of-range
            // values append, so index 7 with three steps appends at 3.
            if (index is int i && i >= 0 && i <= Steps.Count) Steps.Insert(i, vm);
            else Steps.Add(vm);
            SelectOnly(vm);
        }

        public void RemoveSelected()
        {
            if (Selected.Count == 0) return;
            foreach (var sel in Selected.OrderByDescending(s => Steps.IndexOf(s)))
                Steps.Remove(sel);
            OnSelectionChanged();
        }

        public void MoveSelected(int delta)
        {
            if (Selected.Count == 0) return;

            // Moving up walks the selected steps from the top down, so each swaps into the slot
            // just vacated: steps selected at 1 and 2 with delta -1 end at 0 and 1. A step whose
            // target is above 0 is skipped.
            if (delta < 0)
            {
                foreach (var s in Selected.OrderBy(s => Steps.IndexOf(s)).ToList())
                {
                    var i = Steps.IndexOf(s);
                    var j = i + delta;
                    if (j < 0) continue;
                    (Steps[i], Steps[j]) = (Steps[j], Steps[i]);
                }
            }
            else if (delta > 0)
            {
                // Moving down walks from the bottom up for the same reason; a step whose target
                // lies past the end stays put.
                foreach (var s in Selected.OrderByDescending(s => Steps.IndexOf(s)).ToList())
                {
                    var i = Steps.IndexOf(s);
                    var j = i + delta;
                    if (j >= Steps.Count) continue;
                    (Steps[i], Steps[j]) = (Steps[j], Steps[i]);
                }
            }
            OnSelectionChanged();
        }

        public void DuplicateSelected()
        {
            if (Selected.Count == 0) return;

            foreach (var s in Selected.OrderBy(s => Steps.IndexOf(s)).ToList())
            {
                // 1) Снимаем пару op->Step
                var op = s.Step.ToOp();
                // The op carries the row's current title, so the rebuilt step gets the same name.
                op.Name = s.Title;

                // 2) Создаём новый шаг через registry по op (правильный тип и дефолты)
                IStep<TOp> newStep = _registry.CreateFromOp(op) ?? s.Step;

                // 3) Формируем новый VM
                var vm = new StepViewModel<TOp>(newStep);
                vm.Title = s.Title; // то же имя

                // 4) Вставляем под оригинальным
                var insertIndex = Steps.IndexOf(s) + 1;
                Steps.Insert(insertIndex, vm);
            }

            // Copies start unselected, so the selection itself is unchanged and only command
            // states are refreshed.
            RaiseCanExecutes();
        }

        public void Clear()
        {
            Steps.Clear();
            OnSelectionChanged();
        }

        public IReadOnlyList<TOp> Compile()
        {
            var list = new List<TOp>(Steps.Count);
            foreach (var vm in Steps)
            {
                var op = vm.Step.ToOp();

                // Only a null name is filled in, from the title; a name already set by ToOp is
                // kept.
                op.Name ??= vm.Title ?? op.Name;
                list.Add(op);
            }
            return list;
        }

        public void LoadRecipe(IEnumerable<TOp> ops)
        {
            Steps.Clear();
            foreach (var op in ops)
            {
                var step = _registry.CreateFromOp(op);
                // Ops that no registered step accepts are dropped without notice.
                if (step is not null)
                {
                    var vm = new StepViewModel<TOp>(step);
                    vm.Title = op.Name;
                    Steps.Add(vm);
                }
            }
            OnSelectionChanged();
        }

        // ------- Команды -------
        public RelayCommand RemoveCmd { get; }
        public RelayCommand MoveUpCmd { get; }
        public RelayCommand MoveDownCmd { get; }
        public RelayCommand DuplicateCmd { get; }   

        /// <summary>
        /// Up needs the topmost selected step to be below index 0; down needs the lowest selected
        /// step to be above the last index.
        /// </summary>
        private bool CanMoveUp() => Selected.Count > 0 && Selected.Min(s => Steps.IndexOf(s)) > 0;
        private bool CanMoveDown() => Selected.Count > 0 && Selected.Max(s => Steps.IndexOf(s)) < Steps.Count - 1;

        private void OnSelectionChanged()
        {
            RaiseCanExecutes();
            SelectedStepsChanged?.Invoke(this, EventArgs.Empty);
        }
        private void RaiseCanExecutes()
        {
            RemoveCmd.RaiseCanExecuteChanged();
            MoveUpCmd.RaiseCanExecuteChanged();
            MoveDownCmd.RaiseCanExecuteChanged();
            DuplicateCmd.RaiseCanExecuteChanged();      
        }
    }
}
