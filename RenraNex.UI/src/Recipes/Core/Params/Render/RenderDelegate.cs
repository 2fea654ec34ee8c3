/*
 * A render function that takes any untyped parameter and a context and returns a control of type
 * TCtrl.
 */
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Render;

public delegate TCtrl RenderDelegate<TCtrl>(IParam param,
	RenderContext<TCtrl> context);
