/*
 * Contract for a recipe editor: Bind attaches a recipe view model, a control factory and a tab
 * registry, and View returns the control to display.
 */
using RenraNex.UI.Recipes.Core.ViewModels;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.UI.Recipes.Core.Steps;
using Eto.Forms;
using Eto.Drawing;
using RenraNex.UI.Recipes.Core.Params.Render;

namespace RenraNex.UI.RecipeEditor.Eto
{
    public interface IRecipeEditor<TOp> where TOp : INamed
    {
        Control View { get; }
        void Bind( IRecipeViewModel<TOp> vm, ControlFactory<Control> controlFactory, CardTabRegistry<TOp> tabs );
    }
}
