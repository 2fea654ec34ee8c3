using RenraNex.UI.Recipes.Core.Params.Abstractions;
namespace RenraNex.UI.Recipes.Core.Params.Render;

/// <summary>
/// A renderer for a specific platform/GUI framework
/// </summary>
/// <typeparam name="TCtrl">The type of control being created </typeparam>
/// <typeparam name="TParam">The param for which we are creating a new control</typeparam>
public interface IParamRenderer<TCtrl, in TParam>
	where TParam : IParam
{
	/// <summary>
	/// Builds one control for the param; the context is typed to the same control type, so a
	/// renderer stays within one GUI framework.
	/// </summary>
	TCtrl Render(TParam param, RenderContext<TCtrl> context);
}
