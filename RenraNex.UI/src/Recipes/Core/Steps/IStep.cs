using STUDIO.Core.Interfaces;
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Steps;

/// <summary>
/// One recipe step, converted to and from an operation of type TOp.
/// </summary>
public interface IStep<TOp>
{
	string TypeId { get; }
	string Name { get; }
	string Section { get; }
	IReadOnlyList<IParam> Params { get; }
	TOp ToOp();
	/// <summary>
	/// Returns false and loads nothing if the op does not belong to this step type.
	/// </summary>
	bool TryLoadFrom(TOp op); // returns false if op type isn’t this step
}
