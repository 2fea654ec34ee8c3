/*
 * Lists eight frame kinds covering walls, truss, joist, panels and miscellaneous, with
 * ExternalWall as zero.
 */
namespace RenraNex.Stud.IO.FrameCad.Spec
{
    public enum FrameType
    {
        ExternalWall,
        InternalWall,
        Truss,
        Joist,
        Miscellaneous,
        CeilingPanel,
        RoofPanel,
        FloorPanel
    }
}
