/*
 * Lists the reference positions Front, Centre and Back, with Front as the zero default.
 */
namespace RenraNex.Stud.IO.FrameCad.Spec
{
    public enum EnvelopeRef
    {
        Front,
        Centre,
        Back
    }
}
