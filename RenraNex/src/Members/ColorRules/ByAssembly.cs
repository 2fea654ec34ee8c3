/*
 * Uses the assembly's color, and black when the member has no assembly.
 */
using RenraNex.Projects;
using System.Drawing;

namespace RenraNex.Members.ColorRules;

public class ByAssembly : IColorByRule<Member>
{
    public Color GetColor(Member member) => member.Assembly?.Color ?? Color.Black;
}
