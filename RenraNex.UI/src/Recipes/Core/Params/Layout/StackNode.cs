/*
 * Layout node that lays out its child nodes along one orientation.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Layout
{
    public sealed class StackNode : LayoutNode
    {
        public StackOrientation Orientation { get; }
        public IReadOnlyList<ILayoutNode> Children { get; }

        public StackNode(StackOrientation orientation, IEnumerable<ILayoutNode> children)
        {
            Orientation = orientation;
            // ToList evaluates a lazy input once, so later changes to the source don't alter the
            // node.
            Children = children.ToList();
        }
    }
}
