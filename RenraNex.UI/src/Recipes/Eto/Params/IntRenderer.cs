using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Params.Simple;

namespace RenraNex.UI.Recipes.Eto.Params;

using global::Eto.Forms;

public class IntRenderer : IParamRenderer<Control, IntParam>
{
    public Control Render(IntParam param, RenderContext<Control> context)
    {
        var tb = new TextBox { Text = param.Value.ToString() };

        // Sync: UI -> Param
        tb.TextChanged += (_, __) =>
        {
            // Text that does not parse, including an empty box or a value beyond the int range,
            // snaps back to the current value, so the box cannot be emptied before typing.
            if (TryParseInt(tb.Text, out var value))
                param.Value = value;
            else
                tb.Text = param.Value.ToString(); // revert on bad input
        };

        // Sync: Param -> UI
        param.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(IntParam.Value))
                tb.Text = param.Value.ToString();
        };

        return tb;
    }

    /// <summary>
    /// Parses with the current culture; false leaves value at zero.
    /// </summary>
    private bool TryParseInt(string? text, out int value)
    {
        if (int.TryParse(text, out value))
            return true;

        return false;

    }
}
