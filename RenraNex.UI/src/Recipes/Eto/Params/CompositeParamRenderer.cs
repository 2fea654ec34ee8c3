/*
 * Turns a composite parameter's layout tree into nested Eto controls. Render wraps the built tree
 * in a Panel and, whenever the parameter raises StructureChanged, asks it for a fresh layout and
 * swaps the panel's content. RenderLayoutNode dispatches on node type. Parameter leaves go back
 * through the context's factory, so any registered renderer can appear inside a composite. Stack
 * and group nodes recurse into DynamicLayouts.
 */
using System;
using Eto.Drawing;                     // Size, Padding
using Eto.Forms;                       // Control, DynamicLayout, Label, etc.
using RenraNex.UI.Recipes.Core.Params.Abstractions;
using RenraNex.UI.Recipes.Core.Params.Layout;
using RenraNex.UI.Recipes.Core.Params.Render;

namespace RenraNex.UI.Recipes.Eto.Params;

internal class CompositeParamRenderer : IParamRenderer<Control, ICompositeParam>
{
    public Control Render(ICompositeParam param, RenderContext<Control> context)
    {
        var container = new Panel { Content = BuildRoot() };

        // Rebuild if the param’s structure changes at runtime
        param.StructureChanged += (_, __) =>
        {
            // Only the Content changes, so the Panel returned to the caller stays the same control
            // and stays valid wherever it was already placed.
            container.Content = BuildRoot(); // swap root inside the SAME panel
        };

        return container;

        Control BuildRoot()
        {
            return RenderLayoutNode(param.BuildLayout(), context);
        }
    }

    /// <summary>
    /// Any node type other than ParamNode, StackNode or GroupNode throws, so a new kind of layout
    /// node needs its own case here.
    /// </summary>
    private static Control RenderLayoutNode(ILayoutNode node, RenderContext<Control> context)
        => node switch
        {
            ParamNode p => context.Factory.Render(p.Param),
            StackNode s => RenderStack(s, context),
            GroupNode g => RenderGroup(g, context),
            _ => throw new NotSupportedException($"Unknown layout node type: {node.GetType().Name}")
        };

    private static Control RenderStack(StackNode stack, RenderContext<Control> context)
    {
        var layout = new DynamicLayout
        {
            Spacing = new Size(4, 4),
            Padding = new Padding(0)
        };

        // Horizontal stacks put every child auto-sized into one row. Vertical stacks give each
        // child its own row.
        if (stack.Orientation == StackOrientation.Horizontal)
        {
            layout.BeginHorizontal();
            foreach (var child in stack.Children)
            {
                var c = RenderLayoutNode(child, context);
                layout.AddAutoSized(c);
            }
            layout.EndHorizontal();
        }
        else
        {
            foreach (var child in stack.Children)
            {
                var c = RenderLayoutNode(child, context);
                layout.AddRow(c);       // ← makes it vertical
            }
            // The empty trailing row takes up spare height, so vertical children stay packed at
            // the top.
            layout.AddRow(null); // filler
        }

        return layout;
    }

    private static Control RenderGroup(GroupNode group, RenderContext<Control> context)
    {
        var layout = new DynamicLayout
        {
            Spacing = new Size(4, 4),
            Padding = new Padding(0)
        };

        // A null or empty label adds no header row, leaving just the content and the filler.
        if (!string.IsNullOrEmpty(group.Label))
        {
            // header label row
            layout.AddRow(new Label { Text = group.Label});
        }

        var inner = RenderLayoutNode(group.Content, context);
        layout.AddRow(inner);
        layout.AddRow(null); // filler
        return layout;
    }
}
