/*
 * Lists six single-letter stick shapes, with C as the zero default value.
 */
namespace RenraNex.Stud.IO.FrameCad.Spec
{
    public enum StickShape
    {
        C,
        S,
        P,
        O,
        U,
        T
    }
}
