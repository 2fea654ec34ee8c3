/*
 * Named choices for how much of a member is drawn.
 */
namespace RenraNex.Rhino.Core.Visualization
{
    public enum MemberDetailLevel
    {
        Analytical, MeshOnly, MeshAndOperations, DetailMeshAndOperations, FullDetailMeshAndOperations,
        None, Bound, Label, Full
    }
}
