// A node of a composite setting's layout tree (ParamNode, StackNode, GroupNode).
namespace RenraNex.UI.Recipes.Core.Params.Abstractions;

public interface ILayoutNode { }
