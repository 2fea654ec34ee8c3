using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Structures
{
    /// <summary>
    /// Rebuilds every assembly of the structure from the given list, then gives each member left
    /// over an assembly of its own.
    /// </summary>
    public class RegenerateAssemblies : Change<Structure>
    {
        public IEnumerable<IAssembly> Assemblies { get; set; }

        public RegenerateAssemblies(IEnumerable<IAssembly> assemblies)
        {
            Assemblies = assemblies;
        }

        public override void Apply(Structure value)
            => Execute(value, Assemblies);
        /// <summary>
        /// A null list is treated as empty, so every member ends up in an assembly of its own. All
        /// input is validated before anything is cleared, so an ArgumentException leaves the
        /// structure unchanged.
        /// </summary>
        public static void Execute(Structure structure, IEnumerable<IAssembly> assemblies)
        {
            // If no assemblies are provided, use an empty array
            if (assemblies is null)
            {
                assemblies = Array.Empty<IAssembly>();
            }

            // Track all member IDs that are included in new assemblies
            HashSet<Guid> allMemberIds = new();

            // First, validate all assemblies and build a list of member IDs used by new assemblies
            foreach (IAssembly assembly in assemblies)
            {
                foreach (Guid memberId in assembly.MemberIds)
                {
                    if (!structure.Members.Contains(memberId))
                    {
                        throw new ArgumentException("Attempted to add assembly to structure that references a member ID that does not exist in the structure");
                    }
                    // Each member may belong to only one assembly; a repeated id, even within the
                    // same assembly, is rejected.
                    if (allMemberIds.Contains(memberId))
                    {
                        throw new ArgumentException("Attempted to add multiple assemblies to structure that reference the same member ID");
                    }
                    allMemberIds.Add(memberId);
                }
            }

            // Reset the assemblies, setting all members to be unassigned
            structure.Assemblies.Clear();
            foreach (Member member in structure.Members)
            {
                // Guid.Empty marks a member as unassigned, and the final step picks these up.
                member.AssemblyId = Guid.Empty;
            }

            // Construct assemblies and update members to reference them
            foreach (IAssembly assembly in assemblies)
            {
                structure.Assemblies.Add(assembly);
                assembly.Parent = structure;

                foreach (Guid memberId in assembly.MemberIds)
                {
                    structure.Members[memberId].AssemblyId = assembly.Id;
                }
            }

            // Add any unassigned members to their own assemblies
            var unassigned = structure.Members.Where(m => m.AssemblyId == Guid.Empty);
            // The query is lazy and is only evaluated here, after every member of the new
            // assemblies has been assigned.
            AddMembersToAssemblies.Execute(structure, unassigned);
        }
    }
}
