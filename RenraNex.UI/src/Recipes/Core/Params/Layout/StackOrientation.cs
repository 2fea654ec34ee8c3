namespace RenraNex.UI.Recipes.Core.Params.Layout;

/// <summary>
/// The orientation for a stack (either row or column)
/// </summary>
public enum StackOrientation
{
	/// <summary>
	/// Lay items out as rows
	/// </summary>
	Vertical,
	/// <summary>
	/// Lay items out as columns
	/// </summary>
	Horizontal
}
