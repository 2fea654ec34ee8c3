using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Expansions.Primitives;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Utility.Operations;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Members;

using RenraNex.Operations;

namespace RenraNex.Structures.Changes;

/// <summary>
/// Regenerates the contents of a structure from lists of members, connections, and operations
/// </summary>
public class RegenerateStructure : Change<Structure>, IChange<Structure>
{
    /// <summary>
    /// Rebuilding is delegated entirely to the structure itself.
    /// </summary>
    public override void Apply(Structure value)
    {
        value.Regenerate();
    }
}
