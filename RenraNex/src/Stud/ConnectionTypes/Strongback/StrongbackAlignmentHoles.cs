/*
 * Supplies the strongback-specific punch preferences and hole offsets to AlignmentHolesBase, which
 * is constructed with dark green. A member that is the X member of the connection gets the
 * web-offset punch names and takes its offsets straight from an offset web punch. A Y member gets
 * the flange-offset punch names and flange hole offsets, which are shifted down by half the lip
 * width on U sections. A member that is neither gets no names and no offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.ConnectionTypes.Shared;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;

namespace RenraNex.Stud.ConnectionTypes.Strongback;

[Serializable]
[JsonDerivedType(typeof(StrongbackAlignmentHoles), "RenraNex.Stud.ConnectionTypes.Strongback.StrongbackAlignmentHoles")]
public class StrongbackAlignmentHoles(
    List<string> preferredWebOffsetPunchNames,
    List<string> preferredFlangeOffsetPunchNames)
    : AlignmentHolesBase(KnownColors.DarkGreen)
{
    public List<string> PreferredWebOffsetPunchNames { get; set; } = preferredWebOffsetPunchNames;
    public List<string> PreferredFlangeOffsetPunchNames { get; set; } = preferredFlangeOffsetPunchNames;

    /// <summary>
    /// GetOffsets only returns values for these three punch kinds, and for any other operation type
    /// it returns an empty sequence.
    /// </summary>
    protected override List<Type> AllowedOperationTypes =>
    [
        typeof(IOffsetWebHolesPunch),
        typeof(IFlangeHolePunch),
        typeof(IFlangeHolesPunch)
    ];

    protected override List<string> GetPunchOptionNames(Member member, Connection connection)
    {
        // X is tested before Y, so a member that satisfies both checks is treated as the X member.
        if (XYPointHelper.IsXMember(member, connection))
        {
            return PreferredWebOffsetPunchNames;
        }

        if (XYPointHelper.IsYMember(member, connection))
        {
            return PreferredFlangeOffsetPunchNames;
        }

        return new List<string>();
    }

    protected override IEnumerable<double> GetOffsets(Member member, Connection connection, IMachine1dPunchType opType)
    {
        if (XYPointHelper.IsXMember(member, connection))
        {
            if (opType is IOffsetWebHolesPunch offsetOp)
            {
                return offsetOp.Offsets;
            }

            return [];
        }

        if (XYPointHelper.IsYMember(member, connection))
        {
            // The flange offset starts at zero, so non-U sections use the punch offsets unchanged.
            var flangeOffset = 0.0;
            if (member.MemberType is StudMemberType{Section: StudSection.U} studMemberType)
            {
                // Example: a U section with a lip width of 40 gives -20, so a single flange hole
                // with a vertical offset of 50 yields 30.
                flangeOffset -= studMemberType.LipWidth / 2.0;
            }

            switch (opType)
            {
                case IFlangeHolePunch singleOp:
                    return [singleOp.VerticalOffset + flangeOffset];

                case IFlangeHolesPunch multiOp:
                    // Each offset of a multi-hole punch is shifted by the same amount as a single
                    // hole.
                    return multiOp.Offsets.Select(o => o + flangeOffset);
            }

            return [];
        }

        return [];
    }
}
