/*
 * Lists the Imperial and Metric units for XML, with Imperial as the zero default.
 */
namespace RenraNex.Stud.IO.FrameCad.Spec
{
    public enum XmlUnits
    {
        Imperial,
        Metric
    }
}
