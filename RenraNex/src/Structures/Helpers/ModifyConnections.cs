using System;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Structures.Helpers;

public partial class ModifyConnections
{
    /// <summary>
    /// With no condition set, every connection is a candidate.
    /// </summary>
    public ICondition<Connection> Condition { get; set; } = new TrueCondition<Connection>();
    public string Name { get; set; }
    public IConnectionType ConnectionType { get; set; }
    public bool? InvertPriority { get; set; }
    public double? DistanceTolerance { get; set; }
    public double? AngularTolerance { get; set; }


    /// <summary>
    /// Properties left null are not applied to the connections.
    /// </summary>
    public void Execute(Structure structure)
    {
        if (structure == null)
        {
            throw new ArgumentNullException(nameof(structure), "Structure cannot be null.");
        }

        // Get the modified connections
        var modifiedConnections = GetModifiedConnections(structure);

        // Leave early if we don't have any changes to make
        if (modifiedConnections.Count <= 0)
            return;

        // Replace the connections in the structure
        structure.ReplaceConnections(modifiedConnections);
    }

}
