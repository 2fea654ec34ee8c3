/*
 * Gives renderers access to the factory that is rendering them.
 */
namespace RenraNex.UI.Recipes.Core.Params.Render
{
    public class RenderContext<TCtrl>
    {
        public ControlFactory<TCtrl> Factory { get; }

        public RenderContext(ControlFactory<TCtrl> factory) { Factory = factory; }
    }
}
