/*
 * Detail levels for member display: mesh resolution on its own, and how much of each member and
 * its operations is shown.
 */
using RenraNex.Members;
namespace RenraNexRhinoCommon.Visualization
{
    public enum MemberMeshDetailLevel
    {
        Low,
        Medium,
        High
    }

    public enum MemberDetailLevel
    {
        Analytical,
        MeshOnly,
        MeshAndOperations,
        DetailMeshAndOperations,
        FullDetailMeshAndOperations
    }
}
