using RenraNex.Connections;
using STUDIO.Core.Changes;

namespace RenraNex.Changes.Structures;

/// <summary>
/// Each apply flips the flag, so applying it twice restores the original value.
/// </summary>
public class ToggleInvertPriority : Change<Connection>
{
    public override void Apply(Connection connection)
    {
        // Toggle the InvertPriority property of the connection
        connection.InvertPriority = !connection.InvertPriority;
    }
}
