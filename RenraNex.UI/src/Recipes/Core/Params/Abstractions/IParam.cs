/*
 * The untyped base of every parameter: name texts, a hidden flag, a value-change event and a
 * reset.
 */
namespace RenraNex.UI.Recipes.Core.Params.Abstractions;

public interface IParam
{
	string Name { get; }
	string NickName { get; }
	string Description { get; }

	bool IsHidden { get; }

	event EventHandler? ValueChanged;

	void Reset();
}
