/*
 * Uses the structure's color, and black when the member has no structure.
 */
using System.Drawing;

namespace RenraNex.Members.ColorRules;

public class ByStructure : IColorByRule<Member>
{
    public Color GetColor(Member member) => member.Structure?.Color ?? Color.Black;
}
