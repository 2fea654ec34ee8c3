using System.Linq;              // for FirstOrDefault
using Eto.Forms;                // DropDown, ListControl (Items.Add)
using RenraNex.UI.Recipes.Core.Params.Render;
using RenraNex.UI.Recipes.Core.Params.Simple;

namespace RenraNex.UI.Recipes.Eto.Params;

/// <summary>
/// Drop-down bound to a choice param. Options are matched by label, so two options with the same
/// label cannot be told apart.
/// </summary>
internal class ChoiceRenderer : IParamRenderer<Control, IChoiceParam>
{
    public Control Render(IChoiceParam param, RenderContext<Control> context)
    {
        var dd = new DropDown { Height = 24 };
        
        // populate
        foreach (var opt in param.OptionsUntyped)
            dd.Items.Add(opt.Label);

        // set current by label
        dd.SelectedKey = param.SelectedOption?.Label;
            
        // push user choice back into the param
        dd.SelectedIndexChanged += (_, __) =>
        {
            var label = dd.SelectedKey;
            // If no option has the selected label, the param is left unchanged.
            var match = param.OptionsUntyped.FirstOrDefault(x => Equals(x?.Label, label));
            if (match is not null)
                param.SelectedOption = match;
        };

        // keep UI synced if param changes elsewhere
        param.ValueChanged += (_, __) =>
        {
            // When no option is selected, the label is null, which clears the selection.
            dd.SelectedKey = param.SelectedOption?.Label;
        };

        return dd;
            
    }
}
