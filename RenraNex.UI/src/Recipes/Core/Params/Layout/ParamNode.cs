/*
 * Leaf layout node that points at a single param to be rendered.
 */
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Layout
{
    public sealed class ParamNode : LayoutNode
    {
        public IParam Param { get; }
        public ParamNode(IParam param) { Param = param; }
    }
}
