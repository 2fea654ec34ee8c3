/*
 * Dialog that hosts a recipe editor between a step library on the left and an optional preview on
 * the right, with OK, Apply and Cancel buttons beneath. The constructor creates its own recipe
 * view model from the step registry and binds the given editor to it. It routes library add
 * requests through the registry into that view model, so the editor follows the view model's step
 * changes. OK and Apply both compile the view model into an operation list and pass it to Accepted
 * or Applied. OK then closes with true, Apply leaves the dialog open, and Cancel raises Canceled
 * and closes with false.
 */
using Eto.Drawing;
using Eto.Forms;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.UI.Recipes.Core.Params;
using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Steps;
using RenraNex.UI.Recipes.Core.ViewModels;
using RenraNex.UI.Recipes.Eto.Views;
using RenraNex.UI.RecipeEditor.Eto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.UI.Recipes.Eto.Window
{
    public sealed class RecipeEditorWindow<TOp> : Dialog<bool>
        where TOp : INamed
    {
        private readonly StepRegistry<TOp> _registry;
        private readonly ControlFactory<Control> _factory;
        private readonly CardTabRegistry<TOp> _cardTabRegistry;
        private readonly IRecipeEditor<TOp> _editor;
        private readonly IRecipePreview<TOp> _preview; // optional
        private readonly IRecipeViewModel<TOp> _viewModel;

        /// <summary> Fires when the user clicks Apply (the dialog stays open).</summary>
        public event Action<IReadOnlyList<TOp>> Applied;

        /// <summary> Fires when the user clicks OK; the dialog then closes.</summary>
        public event Action<IReadOnlyList<TOp>> Accepted;

        /// <summary> Fires when the user clicks Cancel.</summary>
        public event Action Canceled;

        public RecipeEditorWindow(
            string title,
            StepRegistry<TOp> registry,
            ControlFactory<Control> controlFactory,
            IRecipeEditor<TOp> editor,
            CardTabRegistry<TOp> cardTabRegistry = null,
            IRecipePreview<TOp> preview = null)
        {
            Title = title;
            MinimumSize = new Size(1000, 640);

            _registry = registry;
            _factory = controlFactory;
            _cardTabRegistry = cardTabRegistry;
            _editor = editor;
            _preview = preview;

            // The view model is held privately, so recipes enter through LoadRecipe and leave
            // through Compile.
            _viewModel = new RecipeViewModel<TOp>(_registry);
            // ---- Left: Toolbox with add buttons ----
            var library = new StepLibrary<TOp>(_registry);
            library.AddRequested += typeId => AddFromType(typeId);

            // ---- Middle: Editor ----
            _editor.Bind(_viewModel, _factory, _cardTabRegistry);

            // ---- Right: Preview ----
            Control rightPanel = _preview?.View ?? new Panel();

            // Split panels: [Library | (Editor | Preview)]
            var splitRightSide = new Splitter { Panel1 = _editor.View, Panel2 = rightPanel, Position = 680 };
            // Positions set the initial dividers: the library 260 wide and the editor 680 wide.
            var splitter = new Splitter { Panel1 = library, Panel2 = splitRightSide, Position = 260 };

            // ---- Buttons: OK / Apply / Cancel ----
            var ok = new Button { Text = "OK" };
            var apply = new Button { Text = "Apply" };
            var cancel = new Button { Text = "Cancel" };

            // Content = splitter + button bar
            Content = new StackLayout
            {
                Items =
            {
                new StackLayoutItem(splitter, expand: true),
                new StackLayoutItem(
                    new StackLayout
                    {
                        Orientation = Orientation.Horizontal,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                        Spacing = 8,
                        Padding = new Padding(10),
                        Items = { null, apply, ok, cancel}

                    }, expand: false)
            },
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
            };

            // ---- Wiring ----
            ok.Click += (_, __) =>
            {
                // Each click compiles afresh, so the list handed out reflects the steps at that
                // moment.
                var ops = Compile();
                this.Accepted?.Invoke(ops);   // send ops to owner
                // Close(true) makes true the dialog's result for whoever showed it.
                this.Close(true);
            };

            apply.Click += (_, __) =>
            {
                var ops = Compile();
                Applied?.Invoke(ops);        // let owner push preview
                _preview?.ShowRecipe(ops);   // local preview, optional
                                             // do NOT close
            };

            cancel.Click += (_, __) =>
            {
                Canceled?.Invoke();
                this.Close(false);
            };
        }

        /// <summary>Load an initial recipe into the editor.</summary>
        public void LoadRecipe(IEnumerable<TOp> ops) => _viewModel.LoadRecipe(ops);

        /// <summary>Compile the current VM into an ops list.</summary>
        public List<TOp> Compile() => _viewModel.Compile().ToList();

        private void AddFromType(string typeId)
        {
            var step = _registry.Create(typeId);
            // A null step from the registry means nothing is added.
            if (step == null) return;

            // No index is passed, leaving placement to the view model.
            _viewModel.Add(step, index: null);
        }
    }
}
