/*
 * Builds an Eto DropDown for a ChoiceParam and keeps it in step with the parameter's Value in both
 * directions, matching items by their ToString text.
 */
using System.Linq;

using Eto.Forms;

using RenraNex.UI.Recipes.Core.Params;
using RenraNex.UI.Recipes.Core.Params.Render;

namespace RenraNex.UI.Recipes.Eto.Params
  {
  internal class ChoiceRenderer<T> : IParamRenderer<Control, ChoiceParam<T>>
    {
    public Control Render(ChoiceParam<T> param, RenderContext<Control> context)
      {
      var dd = new DropDown();

      foreach (var choice in param.Choices)
        dd.Items.Add(choice?.ToString());

      dd.SelectedKey = param.Value?.ToString();

      dd.SelectedIndexChanged += (_, __) =>
      {
        var key = dd.SelectedKey;
        // Maps the selected text back to the first choice with equal ToString output, so choices
        // that print alike resolve to the earliest one, and no match gives default(T).
        var value = param.Choices.FirstOrDefault(x =>
            object.Equals(x?.ToString(), key));

        param.Value = value;
      };

      // Updates the dropdown when Value is changed from elsewhere.
      param.PropertyChanged += (_, e) =>
      {
        if (e.PropertyName == nameof(param.Value))
          dd.SelectedKey = param.Value?.ToString();
      };

      return dd;
      }
    }

  }
