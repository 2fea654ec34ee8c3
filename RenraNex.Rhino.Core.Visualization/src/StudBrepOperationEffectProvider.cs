/*
 * Maps a machine profile face index to the brep profile face indices a cut lands on for stud
 * members. Three-face profiles map machine faces 0–1, 2 and 3–4 to faces 0, 1 and 2. Chissel
 * sections with nine or more faces map faces one to one, except machine face 2, which spreads over
 * faces 2 to 6. Any other layout uses the base mapping.
 */
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using System;
using System.Collections.Generic;

namespace RenraNex.Rhino.Core.Visualization;
public sealed class StudBrepOperationEffectProvider : MachinePunchBrepOperationEffectProvider
{
    public override bool CanProvide(Member member) => member.MemberType is StudMemberType;

    protected override IEnumerable<int> GetTargetFaceIndices(Member member, int machineProfileFaceIndex, IReadOnlyList<Brep?> profileFaces)
    {
        if (member.MemberType is not StudMemberType)
        {
            return Array.Empty<int>();
        }

        // Checked before the Chissel case, so a Chissel with three faces uses this map.
        if (profileFaces.Count == 3)
        {
            return machineProfileFaceIndex switch
            {
                0 or 1 => new[] { 0 },
                2 => new[] { 1 },
                3 or 4 => new[] { 2 },
                _ => Array.Empty<int>(),
            };
        }

        if (member.MemberType is StudMemberType { Section: StudSection.Chissel } && profileFaces.Count >= 9)
        {
            return machineProfileFaceIndex switch
            {
                0 => new[] { 0 },
                1 => new[] { 1 },
                2 => new[] { 2, 3, 4, 5, 6 },
                3 => new[] { 7 },
                4 => new[] { 8 },
                _ => Array.Empty<int>(),
            };
        }

        return base.GetTargetFaceIndices(member, machineProfileFaceIndex, profileFaces);
    }
}
