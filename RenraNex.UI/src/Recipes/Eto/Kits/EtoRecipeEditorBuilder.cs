/*
 * Assembles a recipe editor window from a core kit and an Eto kit: the registry comes from the
 * core kit, while the control factory, editor and optional preview come from the UI kit, and no
 * card tab registry is passed.
 */
using RenraNex.UI.Recipes.Core.Kits;
using RenraNex.UI.Recipes.Eto.Kits;
using RenraNex.UI.Recipes.Eto.Views;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.UI.Recipes.Eto.Kits
{
    public static class EtoRecipeEditorBuilder
    {
        public static Window.RecipeEditorWindow<TOp> Build<TOp>(IRecipeEditorCoreKit<TOp> core, IEtoRecipeEditorKit<TOp> ui)
            where TOp : INamed
        {
            var reg = core.CreateRegistry();
            var factory = ui.CreateControlFactory(core);

            var editor = ui.CreateEditor(core);
            var preview = ui.CreatePreview(core);

            return new Window.RecipeEditorWindow<TOp>(core.Title, reg, factory, editor,cardTabRegistry:null, preview: preview);
        }
    }
}
