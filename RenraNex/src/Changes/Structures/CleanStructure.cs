using RenraNex.Structures;
using STUDIO.Core.Changes;
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Changes.Structures;

/// <summary>
/// Options for cleaning a structure.
/// </summary>
public record CleanStructureOptions(bool RemoveUnusedMemberTypes = true, bool RemoveUnusedConnectionTypes = true);

public class CleanStructure : Change<Structure>
{
    /// <summary>
    /// The default constructor keeps both removals on.
    /// </summary>
    public CleanStructureOptions Options { get; } = new();

    /// <summary>
    /// Clean a structure based on the provided options.
    /// </summary>
    public CleanStructure()
    {
    }

    /// <summary>
    /// Clean a structure based on the provided options.
    /// </summary>
    [JsonConstructor]
    public CleanStructure(CleanStructureOptions options)
    {
        Options = options;
    }

    public override void Apply(Structure value)
    {
        if (Options.RemoveUnusedMemberTypes)
        {
            RemoveUnusedMemberTypes(value);
        }

        if (Options.RemoveUnusedConnectionTypes)
        {
            RemoveUnusedConnectionTypes(value);
        }
    }

    private void RemoveUnusedMemberTypes(Structure value)
    {
        // Get all unique member type IDs used by the members in the structure
        var usedMemberTypeIds = value.Members
            .Select(m => m.MemberTypeId)
            .Distinct()
            .ToHashSet();

        // Remove any member type IDs that are not used by any members in the structure
        value.MemberTypeIds = value.MemberTypeIds.Where(usedMemberTypeIds.Contains).ToList();
    }

    private void RemoveUnusedConnectionTypes(Structure value)
    {
        // Get all unique connection type IDs used by the connections in the structure
        var usedConnectionTypeIds = value.Connections
            .Select(c => c.ConnectionTypeId)
            .Distinct()
            .ToHashSet();

        // Remove any connection type IDs that are not used by any connections in the structure
        value.ConnectionTypeIds = value.ConnectionTypeIds.Where(usedConnectionTypeIds.Contains).ToList();
    }
}
