/*
 * Base for editor views that show a recipe's steps as controls in a scrolling vertical stack. Bind
 * stores the view model, control factory and optional tab registry, subscribes to the step list
 * and builds every control. Afterwards single adds and removes go to the subclass's Add and
 * Remove, while replace, move and reset rebuild the whole stack. After a rebuild the stack ends
 * with an empty expanding item that keeps cards packed at the top, and InsertNode places new cards
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using RenraNex.UI.Recipes.Core.Params;
using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Steps;
using RenraNex.UI.Recipes.Core.ViewModels;
using STUDIO.Core.Utility.Interfaces;
namespace RenraNex.UI.RecipeEditor.Eto
{
    public abstract class RecipeEditorBase<TOp> : IRecipeEditor<TOp>
    where TOp : INamed
    {
        protected readonly Scrollable Host = new Scrollable { ExpandContentWidth = true };
        protected readonly StackLayout Stack = new StackLayout
        {
            Orientation = Orientation.Vertical,
            Spacing = 8,
            Padding = new Padding(8)
        };
        protected IRecipeViewModel<TOp> VM { get; private set; }
        protected ControlFactory<Control> Factory { get; private set; }
        protected CardTabRegistry<TOp> Tabs { get; private set; }

        protected RecipeEditorBase()
        {
            Host.ExpandContentWidth = true;
            Stack.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            Host.Content = Stack;
        }

        public Control View => Host;

        public void Bind(
            IRecipeViewModel<TOp> vm,
            ControlFactory<Control> controlFactory,
            CardTabRegistry<TOp> tabs = null)
        {
            VM = vm;
            Factory = controlFactory;
            Tabs = tabs;

            vm.Steps.CollectionChanged += Steps_CollectionChanged;
            OnBound();
            RebuildAll();
        }

        // Optional hook
        protected virtual void OnBound() { }

        private void Steps_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (StepViewModel<TOp> added in e.NewItems)
                    {
                        // The collection index is used directly as a stack position, which matches
                        // while each top-level step owns exactly one stack item.
                        InsertNode(added, e.NewStartingIndex);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (StepViewModel<TOp> removed in e.OldItems)
                        Remove(removed);
                    break;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    // These actions discard every control and rebuild from VM.Steps.
                    RebuildAll();
                    break;
            }
        }

        // ---- Rebuild/insert helpers ----

        protected void RebuildAll()
        {
            // Clearing first leaves the stack empty when no view model is bound.
            Stack.Items.Clear();

            if (VM == null) return;

            foreach (var vm in VM.Steps)
            {
                Add(vm);
            }
            // This trailer has a null control and expands to take spare height; InsertNode
            // recognises it by that null control.
            Stack.Items.Add(new StackLayoutItem(null, expand: true));
            UpdateSelectionVisuals();
        }

        protected void InsertNode(StepViewModel<TOp> node, int index)
        {
            // Keep the trailer at the very end:
            // insert the card before it.
            int trailerIndex = Stack.Items.Count > 0 && Stack.Items.Last().Control == null
                ? Stack.Items.Count - 1
                : Stack.Items.Count;

            // Choose insert position: if provided index refers to VM list,
            // clamp to [0, trailerIndex]
            int insertIndex = Math.Min(index, trailerIndex);

            // Example: with three cards and the trailer the count is 4 and trailerIndex is 3, so
            // an index of 5 becomes 3 and the card lands just before the trailer, while an index
            // of 1 stays 1.
            Add(node, insertIndex);

            UpdateSelectionVisuals();
        }

        protected void UpdateSelectionVisuals()
        {
            OnUpdateSelectionVisuals();
        }

        // ---- Virtual/abstract hooks ----

        /// Create/insert control for the VM at optional index
        protected abstract void Add(StepViewModel<TOp> node, int index = -1);

        /// Remove child control for VM
        protected abstract void Remove(StepViewModel<TOp> node);

        /// Let the mode update any selection visuals it maintains
        protected virtual void OnUpdateSelectionVisuals() { }
    }

    static class StackLayoutItemExtensions
    {
        /// <summary>
        /// Returns the first index whose item matches, or -1 when none does.
        /// </summary>
        public static int FindIndex(this IList<StackLayoutItem> items, Predicate<StackLayoutItem> match)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (match(items[i])) return i;
            }
            return -1;
        }
    }
}
