/*
 * Lists two stick kinds, Plate and Stud, with Plate as the zero default.
 */
namespace RenraNex.Stud.IO.FrameCad.Spec
{
    public enum StickType
    {
        Plate,
        Stud
    }
}
