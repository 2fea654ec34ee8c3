/*
 * Reports which machine-profile face indices are visible from each view side of a stud member.
 * Non-stud types and unlisted sides give an empty set, and the bottom always shows face 2. U
 * sections show two faces from the left and right and one from the top; other sections show one
 * from each side and three from the top.
 */
using RenraNex.Drawings.Members;
using RenraNex.Members;
using System;
using System.Collections.Generic;

namespace RenraNex.Stud.MemberTypes
{
    public sealed class StudProfileViewFaceProvider : IMemberProfileViewFaceProvider
    {
        public bool CanProvide(IMemberType memberType)
        {
            return memberType is StudMemberType;
        }

        public IReadOnlyCollection<int> GetVisibleMachineProfileFaceIndices(IMemberType memberType, MemberViewSide viewSide)
        {
            if (memberType is not StudMemberType studType)
                return Array.Empty<int>();

            var isUSection = studType.Section == StudSection.U;

            return viewSide switch
            {
                MemberViewSide.Left when isUSection => new[] { 0, 1 },
                MemberViewSide.Left => new[] { 1 },
                MemberViewSide.Right when isUSection => new[] { 3, 4 },
                MemberViewSide.Right => new[] { 3 },
                MemberViewSide.Top when isUSection => new[] { 2 },
                MemberViewSide.Top => new[] { 0, 4, 2 },
                MemberViewSide.Bottom => new[] { 2 },
                _ => Array.Empty<int>()
            };
        }
    }
}
