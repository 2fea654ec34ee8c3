/*
 * Builds the Eto.Forms parts of a recipe editor, namely an editor, a preview and a control
 * factory, each from the same core kit for an op type that must implement INamed.
 */
using Eto.Forms;
using RenraNex.UI.Recipes.Core.Kits;
using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Eto.Views;
using RenraNex.UI.RecipeEditor.Eto;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.UI.Recipes.Eto.Kits;

public interface IEtoRecipeEditorKit<TOp> where TOp : INamed
{
	IRecipeEditor<TOp> CreateEditor(IRecipeEditorCoreKit<TOp> core);
	IRecipePreview<TOp> CreatePreview(IRecipeEditorCoreKit<TOp> core);
	ControlFactory<Control> CreateControlFactory(IRecipeEditorCoreKit<TOp> core);
	
}
