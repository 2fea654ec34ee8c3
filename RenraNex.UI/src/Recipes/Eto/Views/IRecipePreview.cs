using Eto.Forms;

namespace RenraNex.UI.Recipes.Eto.Views;

/// <summary>
/// Preview/compile surface for ops -> text/image/etc. Keep generic so you can swap renderers.
/// </summary>
public interface IRecipePreview<TOp>
{
	Control View { get; }
	void ShowRecipe(IReadOnlyList<TOp> ops);
}
