/*
 * Lists the indices of machine profile faces visible for a member type from one view side, and
 * CanProvide tells which member types apply.
 */
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.Drawings.Members
{
    public interface IMemberProfileViewFaceProvider
    {
        bool CanProvide(IMemberType memberType);
        IReadOnlyCollection<int> GetVisibleMachineProfileFaceIndices(
            IMemberType memberType,
            MemberViewSide viewSide);
    }
}
