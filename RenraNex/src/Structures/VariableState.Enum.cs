/*
 * The values that an IVariable's State can take.
 */
namespace RenraNex.Structures
{
    public enum VariableState
    {
        Unvisited,
        Visited,
        Assigned
    }
}
