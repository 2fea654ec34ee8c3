/*
 * Lists four display states of a member, with None as zero.
 */
namespace RenraNexRhino.UI
{
    public enum MemberDisplayState
    {
        None = 0,
        Normal = 1,
        Selected = 2,
        DynamicTransform = 3,
    }
}
