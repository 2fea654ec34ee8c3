/*
 * Empty concrete base shared by the layout node kinds shown here.
 */
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Layout
{
    public class LayoutNode : ILayoutNode { }
}
