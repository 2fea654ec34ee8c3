/*
 * Lists the Left, Centre and Right stick references, with Left as the zero default.
 */
namespace RenraNex.Stud.IO.FrameCad.Spec
{
    public enum StickRef
    {
        Left,
        Centre,
        Right
    }
}
