/*
 * Three mesh detail levels; Minimum is an alias equal to Low.
 */
namespace RenraNex.Rhino.Core.Visualization
{
    public enum MemberMeshDetailLevel
    {
        Low, Medium, High,
        Minimum = Low
    }
}
