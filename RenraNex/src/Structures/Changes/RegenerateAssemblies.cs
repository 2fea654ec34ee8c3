/*
 * Replaces the assemblies in a structure with a given set and relinks each member's AssemblyId.
 * Any member not covered is handed to AddMembersToAssemblies. Validation only reads the data and
 * runs before any change, so bad input throws before the structure is touched. A null set is
 * treated as empty, which clears all assemblies, and every member is then given to
 * AddMembersToAssemblies.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Members;

namespace RenraNex.Structures.Changes;

public class RegenerateAssemblies : Change<Structure>
{
    public IEnumerable<IAssembly> Assemblies { get; set; }

    public RegenerateAssemblies(IEnumerable<IAssembly> assemblies)
    {
        Assemblies = assemblies;
    }

    public override void Apply(Structure value)
    {
        Execute(value, Assemblies);
    }

    public static void Execute(Structure structure, IEnumerable<IAssembly> assemblies)
    {
        // prepare some input
        assemblies ??= [];

        // regenerate the assemblies and link the members
        var visitedMemberIds = new HashSet<Guid>();

        foreach (var assembly in assemblies)
        {
            // Each member ID must exist in the structure and may belong to only one assembly. For
            // example, assemblies A with {m1, m2} and B with {m2} throw when B's m2 is reached. A
            // repeated ID inside a single assembly throws in the same way.
            foreach (var memberId in assembly.MemberIds)
            {
                if(!structure.Members.Contains(memberId))
                    throw new ArgumentException("Attempted to add assembly to structure " +
                                                         "that references a member ID that does not exist in the structure");

                if(visitedMemberIds.Contains(memberId))
                    throw new ArgumentException("Attempted to add multiple assemblies to structure " +
                                                         "that reference the same member ID");
                
                visitedMemberIds.Add(memberId);
            }
        }

        // prepare structure
        structure.Assemblies.Clear();

        // set all assemblyIds to empty and recreate relationships where applicable
        foreach (var member in structure.Members)
            member.AssemblyId = Guid.Empty;
        // Every AssemblyId has just been reset to Guid.Empty. Only members listed by an incoming
        // assembly get a new Id here, so any member left at Empty counts as unassembled below.
        foreach (var assembly in assemblies)
        {
            structure.Assemblies.Add(assembly);
            assembly.Parent = structure;
            foreach (var memberId in assembly.MemberIds)
                structure.Members[memberId].AssemblyId = assembly.Id;
        }

        // find unassembled members and generate assemblies for them
        var unassembledMembers = structure.Members.Where(m => m.AssemblyId == Guid.Empty);
        AddMembersToAssemblies.Execute(structure, unassembledMembers);
    }
}
