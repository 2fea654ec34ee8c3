/*
 * Colors a member by the table entry nearest its type's material thickness. Types without a
 * thickness are gray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace RenraNex.Members.ColorRules;

public class ByGauge : IColorByRule<Member>
{
    private readonly Dictionary<double, Color> gaugeColors = new()
    {
        {0.027, Color.Black },
        {0.03, Color.Pink },
        {0.033, Color.White },
        {0.043, Color.Yellow },
        {0.054, Color.Green },
        {0.068, Color.Orange },
        {0.097, Color.Red },
        {0.118, Color.Blue }
    };

    public Color GetColor(Member member)
    {
        var gauge = (member.MemberType as IHasMaterialThickness)?.MaterialThickness;
        if (gauge == null) return Color.Gray;

        // Picks the key with the smallest absolute difference. For 0.05 the differences are 0.004
        // to 0.054 and 0.007 to 0.043, so the result is Green.
        var closest = gaugeColors.Keys.OrderBy(g => Math.Abs(g - gauge.Value)).First();
        return gaugeColors[closest];
    }
}
