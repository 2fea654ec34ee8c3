using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Params.Simple;

namespace RenraNex.UI.Recipes.Eto.Params;

using global::Eto.Forms;

internal class TextRenderer : IParamRenderer<Control, TextParam>
{

    public Control Render(TextParam param, RenderContext<Control> context)
    {
        var tb = new TextBox { Text = param.Value };
        
        // Re-entrancy guards
        bool updatingFromParam = false;
        // These two flags break the loop between the box and the param, since each side's update
        // raises the other's event.
        bool updatingFromControl = false;
        
        // UI -> Param
        tb.TextChanged += (_, __) =>
        {
            if (updatingFromParam) return; // ignore if the change came from param
            // A null box is treated as empty, so a null param value and empty text count as equal.
            var text = tb.Text ?? string.Empty;
            if (text == param.Value) return; // no-op
            
            updatingFromControl = true;
            param.Value = text;   // this should raise ValueChanged once
            updatingFromControl = false;
        };

        // Param -> UI
        param.ValueChanged += (_, __) =>
        {
            if (updatingFromControl) return; // ignore if we caused it
            var text = param.Value ?? string.Empty;
            if (tb.Text == text) return; // no-op
            
            updatingFromParam = true;
            tb.Text = text;       // updates UI only
            updatingFromParam = false;
        };


        return tb;
    }
}
