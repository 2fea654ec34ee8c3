/*
 * Lists the sides a member can be viewed from, with None as the zero default.
 */
namespace RenraNex.Drawings.Members
{
    public enum MemberViewSide
    {
        None,
        Start,
        End,
        Left,
        Right,
        Top,
        Bottom
    }
}
