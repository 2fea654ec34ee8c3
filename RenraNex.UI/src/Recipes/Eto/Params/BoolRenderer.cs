/*
 * Renders a BoolParam as an Eto CheckBox labelled with the parameter's name, and keeps the box and
 * the parameter in step through their change events in both directions.
 */
using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Params.Simple;

namespace RenraNex.UI.Recipes.Eto.Params;

using global::Eto.Forms;

internal class BoolRenderer : IParamRenderer<Control, BoolParam>
{
    public Control Render(BoolParam param, RenderContext<Control> context)
    {
        var cb = new CheckBox { Text = param.Name };
        cb.Checked = param.Value;
        // Checked is a nullable bool, so comparing with true turns an indeterminate null state
        // into false.
        cb.CheckedChanged += (_, __) => param.Value = cb.Checked == true;
        param.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(BoolParam.Value))
                cb.Checked = param.Value;
        };
        return cb;
    }
}
