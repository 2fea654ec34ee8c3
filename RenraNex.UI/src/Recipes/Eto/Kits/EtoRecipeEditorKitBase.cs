/*
 * Base for Eto editor kits: subclasses supply the editor and the optional preview, and the base
 * supplies the control factory.
 */
using RenraNex.UI.Recipes.Core.Kits;
using RenraNex.UI.Recipes.Core.Params.Abstractions;
using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Params.Simple;
using RenraNex.UI.Recipes.Core.ViewModels;
using RenraNex.UI.Recipes.Eto.Params;
using RenraNex.UI.Recipes.Eto.Views;
using RenraNex.UI.RecipeEditor.Eto;
using STUDIO.Core.Utility.Interfaces;
using Eto.Forms;

namespace RenraNex.UI.Recipes.Eto.Kits
{
    public abstract class EtoRecipeEditorKitBase<TOp> : IEtoRecipeEditorKit<TOp>
        where TOp : INamed
    {
        public abstract IRecipePreview<TOp>? CreatePreview(IRecipeEditorCoreKit<TOp> core);
        public abstract IRecipeEditor<TOp> CreateEditor(IRecipeEditorCoreKit<TOp> core);

        /// <summary>
        /// Registers a renderer for each of five parameter types; the core kit argument is not read
        /// here. Each call returns a new factory with new renderer instances.
        /// </summary>
        public ControlFactory<Control> CreateControlFactory(IRecipeEditorCoreKit<TOp> core)
        {
            var f = new ControlFactory<Control>();
            f.Register<BoolParam>(new BoolRenderer());
            f.Register<TextParam>(new TextRenderer());
            f.Register<IntParam>(new IntRenderer());
            f.Register<IChoiceParam>(new ChoiceRenderer());
            f.Register<ICompositeParam>(new CompositeParamRenderer());
            return f;
        }
    }
}
