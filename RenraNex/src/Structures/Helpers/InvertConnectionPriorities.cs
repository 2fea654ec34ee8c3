using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Connections;

namespace RenraNex.Structures.Helpers;

/// <summary>
/// Inverts the priorities of connections within a structure.
/// </summary>
public static class InvertConnectionPriorities
{
    /// <summary>
    /// Inverts the priorities of connections within a structure.
    /// </summary>
    /// <param name="structure">Structure to process.</param>
    /// <param name="condition">Condition to filter which connections get their manual order flipped.</param>
    public static void Execute(Structure structure, ICondition<Connection> condition)
    {
        // This is a toggle, not a set, so running it twice on the same connections restores their
        // original priorities.
        foreach (var connection in structure.Connections.Where(condition.Check))
        {
            // Toggle the connections priority flip-flag
            connection.InvertPriority = !connection.InvertPriority;
        }
    }
}
