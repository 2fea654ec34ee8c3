/*
 * Layout node that pairs a caption with one nested layout node, so a labelled section can be
 * built.
 */
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Layout
{
    public sealed class GroupNode : LayoutNode
    {
        public string Label { get; }
        public ILayoutNode Content { get; }

        public GroupNode(string label, ILayoutNode content) { Label = label; Content = content; }
    }
}
