/*
 * Swaps existing connections in a structure for new objects that have the same Id. Each new
 * connection then has SwitchContext called with the structure, after it is in place.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Utility.Operations;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Structures.Changes;

public class ReplaceConnections : Change<Structure>
{
    public IEnumerable<Connection> Connections { get; set; }

    public ReplaceConnections(IEnumerable<Connection> connections)
    {
        Connections = connections;
    }
    
    public override void Apply(Structure structure)
    {
        Execute(structure, Connections);
    }
    
    public static void Execute(Structure structure, IEnumerable<Connection> connections)
    {
        foreach (var newConnection in connections)
        {
            // A connection whose Id is not in the structure throws. Those processed before it stay
            // replaced, so a failure partway through leaves the structure partly updated.
            if (!structure.Connections.TryGet(newConnection.Id, out var oldConnection))
                throw new InvalidOperationException("Connection does not exist in structure.");
            structure.Connections.Replace(newConnection);
            newConnection.SwitchContext(structure);
        }
    }
}
