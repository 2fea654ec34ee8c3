using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits;

/// <summary>
/// Define the options for a specific editor
/// </summary>
public interface IRecipeEditorCoreKit<TOp>
{
	/// <summary>
	/// Caption shown for this editor kit.
	/// </summary>
	string Title { get; }

    /// <summary>
    /// Create the registry of steps for the editor.
    /// </summary>
    /// <returns>A new instance of StepRegistry containing specific steps</returns>
    StepRegistry<TOp> CreateRegistry();
}
