/*
 * Uses the member type's color, and black when the member has no type.
 */
using RenraNex.Projects;
using System.Drawing;

namespace RenraNex.Members.ColorRules;

public class ByType : IColorByRule<Member>
{
    public Color GetColor(Member member) => member.MemberType?.Color ?? Color.Black;
}
