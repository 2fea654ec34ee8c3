/*
 * Returns the same configurable color, gray by default, for any input.
 */
using System.Drawing;

namespace RenraNex.Members.ColorRules;

public class Uniform: IColorByRule<object>
{
    public Color Color { get; set; } = Color.Gray;

    public Color GetColor(object member) => Color;
}
