/*
 * Renders a recipe's top-level steps as a vertical stack of cards, one stack item per step, and
 * keeps them matched to the view model. Add builds a card, records it in _cards and wires tab
 * refresh. A composite gets its children's cards in its body, and a leaf gets a generated editor.
 * Remove undoes both. CreateBaseCard links title, expansion and selection both ways and routes
 * clicks and context-menu actions to the shared view model VM. Grouping and ungrouping only edit
 * VM.Steps, so cards change through the base class's collection notifications.
 */
using Eto.Forms;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.UI.Recipes.Core.Steps;
using RenraNex.UI.Recipes.Core.ViewModels;
using RenraNex.UI.Recipes.Eto.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RenraNex.UI.RecipeEditor.Eto
{
    public sealed class CardRecipeView<TOp> : RecipeEditorBase<TOp> where TOp : INamed
    {

        /// <summary>
        /// Maps each top-level step to its card so Remove can find its stack item and selection
        /// sync can reach it; child cards inside groups are not entered here.
        /// </summary>
        private readonly Dictionary<StepViewModel<TOp>, StepCard> _cards =
            new Dictionary<StepViewModel<TOp>, StepCard>();

        /// <summary>
        /// Keeps the tab handler attached to each step so it can be detached on Remove or when the
        /// step is added again, as after a rebuild that clears the stack without calling Remove.
        /// </summary>
        private readonly Dictionary<StepViewModel<TOp>, PropertyChangedEventHandler> _tabHandlers =
            new Dictionary<StepViewModel<TOp>, PropertyChangedEventHandler>();

        protected override void Add(StepViewModel<TOp> vm, int index = -1)
        {
           
            StepCard card;
            if (vm is CompositeStepViewModel<TOp> g)
            {
               

                // Put the children right in the body (vertically), with a bit of indent
                var childrenStack = new StackLayout
                {
                    Orientation = Orientation.Vertical,
                    Spacing = 8,
                    Padding = new global::Eto.Drawing.Padding(8, 6, 8, 10)
                };

                // Every child gets a leaf card with an editor body, even a composite child, so a
                // group shows one level of nesting.
                foreach (var child in g.Children)
                {
                    // Leaf cards only inside groups
                    childrenStack.Items.Add(
                        new StackLayoutItem(CreateLeafCard(child), expand: false));
                }

                // keep the right edge neat
                childrenStack.Items.Add(new StackLayoutItem(null, expand: true));

                // Create the card first
                card = CreateBaseCard(vm);
                card.Body = childrenStack;
            }
            else
            {
                // Normal (leaf) card
                card = CreateLeafCard(vm);
            }
            var item = new StackLayoutItem(card, expand: false);

            // An index past the end, or the default -1, appends instead of inserting; the base
            // class clamps indexes so cards land before its trailing spacer.
            if (index >= 0 && index < this.Stack.Items.Count)
                this.Stack.Items.Insert(index, item);
            else
                this.Stack.Items.Add(item);

            _cards[vm] = card;
            card.IsSelected = vm.IsSelected;
            // ---- tabs wiring: compute + keep updated ----
            void RefreshTabs()
            {
                // With no tab registry Tabs is null, so the card is given null tabs.
                var tabs = this.Tabs?.Collect(vm);
                card.SetTabs(tabs);
            }
            RefreshTabs();

            // If tabs depend on ViewModel state (e.g., material count, paddingEnabled), re-evaluate on changes.
            if (_tabHandlers.TryGetValue(vm, out var oldHandler)) vm.PropertyChanged -= oldHandler;
            // Any earlier handler for this step was detached just above, so a re-added step
            // refreshes its tabs once per change rather than once per past Add.
            PropertyChangedEventHandler tabHandler = (_, __) => RefreshTabs();
            _tabHandlers[vm] = tabHandler;
            vm.PropertyChanged += tabHandler;
        }


        private StepCard CreateBaseCard(StepViewModel<TOp> vm)
        {
            var card = new StepCard
            {
                Title = vm.Title,
                IsExpanded = vm.IsExpanded
            };

            // Keep the card header in sync with the VM
            vm.PropertyChanged += (_, ev) =>
            {
                if (ev.PropertyName == nameof(vm.Title)) card.Title = vm.Title;
                if (ev.PropertyName == nameof(vm.IsExpanded)) card.IsExpanded = vm.IsExpanded;
                if (ev.PropertyName == nameof(vm.IsSelected)) card.IsSelected = vm.IsSelected;
            };

            // Rename → VM
            card.TitleCommitted += (_, title) => vm.Title = title;

            // Expand → VM
            card.ExpandToggled += (_, __) => vm.IsExpanded = !vm.IsExpanded;


            card.MouseDown += (s, e) =>
            {
                // Selection lives in the shared view model, so clicks before Bind do nothing.
                if (VM == null) return;
                if (e.Modifiers.HasFlag(Keys.Control))
                    VM.ToggleSelect(vm);
                else
                    VM.SelectOnly(vm);

                // Repaints every top-level card from the view model, since selecting one step can
                // deselect others.
                UpdateSelectionVisuals();
            };
            

            // --- Context menu ---
            card.MenuRequested += (sender, point) =>
            {
                if (VM == null) return;

                // If right-click on a card that's not selected → select just that card
                if (!vm.IsSelected) VM.SelectOnly(vm);

                // The menu is built afresh on each request; its commands act on the view model's
                // current selection, which the line above makes include the clicked card.
                var ctx = new ContextMenu();
                ctx.Items.Add(new ButtonMenuItem
                {
                    Text = "Duplicate",
                    Command = new Command((_, __) => VM.DuplicateCmd.Execute(null))
                });
                ctx.Items.Add(new ButtonMenuItem
                {
                    Text = "Delete",
                    Command = new Command((_, __) => VM.RemoveCmd.Execute(null))
                });
                ctx.Items.Add(new SeparatorMenuItem());
                ctx.Items.Add(new ButtonMenuItem
                {
                    Text = "Move Up",
                    Command = new Command((_, __) => VM.MoveUpCmd.Execute(null))
                });
                ctx.Items.Add(new ButtonMenuItem
                {
                    Text = "Move Down",
                    Command = new Command((_, __) => VM.MoveDownCmd.Execute(null))
                });
                ctx.Items.Add(new SeparatorMenuItem());
                // Group/Ungroup
                ctx.Items.Add(new ButtonMenuItem
                {
                    Text = "Group Selected",
                    Command = new Command((_, __) => GroupSelected())
                });

                if (vm is CompositeStepViewModel<TOp> cvm)
                {
                    ctx.Items.Add(new ButtonMenuItem
                    {
                        Text = "Ungroup",
                        Command = new Command((_, __) => Ungroup(cvm))
                    });
                }

                ctx.Show(card);
            };


            return card;
        }

        private void GroupSelected()
        {
            if (VM == null) return;

            // Use current selection (adjacent preserved order in list)
            var selected = VM.Selected.OrderBy(i => VM.Steps.IndexOf(i)).ToList();
            if (selected.Count <= 1) return;

            // Build group at the position of the first selected item
            var group = new CompositeStepViewModel<TOp>(new CompositeStep<TOp>("", "", "")) 
            { Title = "Group" };

            // Remove and move into the group
            int at = VM.Steps.IndexOf(selected[0]);
            // Selected steps are sorted by index, so they keep their order inside the group, and
            // none sits before at, so removing them never shifts it; e.g. steps at 1 and 3 are
            // removed and the group is inserted at 1.
            foreach (var i in selected)
            {
                VM.Steps.Remove(i);
                group.Children.Add(i);
            }

            VM.Steps.Insert(at, group);
            VM.SelectOnly(group);
        }

        private void Ungroup(CompositeStepViewModel<TOp> gvm)
        {
            if (VM == null) return;
            int at = VM.Steps.IndexOf(gvm);
            if (at < 0) return;

            // Removing the group first lets its children be inserted where it stood, one after
            // another in group order.
            VM.Steps.RemoveAt(at);
            foreach (var child in gvm.Children)
            {
                VM.Steps.Insert(at++, child);
            }
            // After the loop at is one past the last child, so that child is selected; e.g. a
            // group at 2 with three children puts them at 2, 3 and 4 and selects index 4.
            VM.SelectOnly(VM.Steps[Math.Max(0, at - 1)]);
        }

        private StepCard CreateLeafCard(StepViewModel<TOp> vm)
        {
            // The editor is built from the step's view model and the control factory stored by
            // Bind.
            var editor = new RenraNex.UI.Recipes.Eto.Editors.AutoStepEditor<TOp>(vm, Factory);
            var card = CreateBaseCard(vm);
            card.Body = editor;

            return card;
        }

        protected override void Remove(StepViewModel<TOp> vm)
        {
            if (_cards.TryGetValue(vm, out var card))
            {
                // Stack items wrap their cards, so the item is found by reference to its control.
                int idx = Stack.Items.FindIndex(i => ReferenceEquals(i.Control, card));
                if (idx >= 0) Stack.Items.RemoveAt(idx);
                _cards.Remove(vm);
            }
            if (_tabHandlers.TryGetValue(vm, out var tabHandler))
            {
                // Detaching stops a removed step from refreshing a card that is no longer shown.
                vm.PropertyChanged -= tabHandler;
                _tabHandlers.Remove(vm);
            }
        }

        protected override void OnUpdateSelectionVisuals()
        {
            if (_cards.Count == 0) return;
            foreach (var kv in _cards)
                kv.Value.IsSelected = kv.Key.IsSelected;
        }
   
    }
}
