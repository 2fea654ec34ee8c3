/*
 * Tells the drawing code which faces of a strut's machine profile can be seen from each view side,
 * and gives nothing for other member types.
 */
using STUDIO.Core.Geometry;
using RenraNex.Drawings.Members;
using RenraNex.Members;
using System;
using System.Collections.Generic;

namespace RenraNex.Systems.Strut.MemberTypes
{
    public sealed class StrutProfileViewFaceProvider : IMemberProfileViewFaceProvider
    {
        public bool CanProvide(IMemberType memberType)
        {
            return memberType is StrutMemberType;
        }

        public IReadOnlyCollection<int> GetVisibleMachineProfileFaceIndices(
            IMemberType memberType,
            MemberViewSide viewSide)
        {
            // Top and Bottom both map to face 3; unlisted sides and non-strut types get an empty
            // set.
            return memberType is StrutMemberType ? viewSide switch
            {
                MemberViewSide.Left => new[] { 2 },
                MemberViewSide.Right => new[] { 4 },
                MemberViewSide.Bottom => new[] { 3 },
                MemberViewSide.Top => new[] { 3 },
                _ => Array.Empty<int>()
            } : Array.Empty<int>();
        }
    }
}
