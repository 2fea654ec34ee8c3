/*
 * Returns the object's own color with no mapping.
 */
using RenraNex.Projects;
using System.Drawing;

namespace RenraNex.Members.ColorRules;

public class BySelf : IColorByRule<IRenraNexObject>
{
    public Color GetColor(IRenraNexObject self) => self.Color;
}
