/*
 * A parameter that groups child parameters, builds its own layout node and reports structure
 * changes.
 */
using STUDIO.Core.Interfaces;

namespace RenraNex.UI.Recipes.Core.Params.Abstractions;

public interface ICompositeParam : IParam
{
	IReadOnlyList<IParam> Children { get; }

	ILayoutNode BuildLayout();

	event EventHandler StructureChanged;
}
