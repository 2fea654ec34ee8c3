/*
 * Colors an item with the first rule it passes, in list order, and black otherwise.
 */
using STUDIO.Core.Conditions;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace RenraNex.Members.ColorRules;

public class ByCondition<T> : IColorByRule<T>
{
    public List<(ICondition<T> Condition, Color Color)> Rules { get; set; }

    public ByCondition(List<(ICondition<T> condition, Color color)> rules) => Rules = rules;

    public Color GetColor(T item)
    {
        var color = Rules.FirstOrDefault(r => r.Condition.Check(item));
        // When no rule matches, the result is a default tuple with a null condition and the
        // default color, which falls through to black.
        return color.Condition != null || color.Color != default ? color.Color : Color.Black;
    }
}
