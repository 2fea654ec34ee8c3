/*
 * Lists three X justifications, with Left as the zero default.
 */
namespace RenraNex.Members
{
    public enum XJustification
    {
        Left,
        Center,
        Right
    }
}
