/*
 * Lists the parts of a pack face: two sides with twins and twin faces, the ends, the end twins and
 * the face.
 */
namespace RenraNex.Regions.Strategies.Packs.Decorators
{
    public enum PackFaceComponentType
    {
        SideA,
        SideATwin,
        SideB,
        SideBTwin,
        Ends,
        EndTwins,
        Face,
        SideATwinFace,
        SideBTwinFace
    }
}
