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
    /// Changes the <see cref="Member.AssemblyId"/>
    /// </summary>
    public class AddMembersToAssemblies : Change<Structure>
    {
        public IEnumerable<Member> Members { get; set; }

        public AddMembersToAssemblies(IEnumerable<Member> members)
        {
            Members = members;
        }

        public override void Apply(Structure value)
        {
            Execute(value, Members);
        }

        /// <summary>
        /// Tries neighbour assemblies first, then any assembly in the structure, and otherwise
        /// creates a new frame. The first assembly that accepts the member wins.
        /// </summary>
        public static void Execute(Structure structure, IEnumerable<Member> members)
        {
            foreach (Member member in members)
            {
                // Unassigned neighbours are skipped, and each assembly is tried only once.
                var neighborAssemblies = member.Neighbors
                    .Where(n => n.AssemblyId != Guid.Empty)
                    .Select(n => n.Assembly)
                    .Distinct();

                foreach (var assembly in neighborAssemblies)
                {
                    if (assembly.CanAdd(member))
                    {
                        // Ensure the member is added to the correct assembly
                        if (!assembly.MemberIds.Contains(member.Id))
                        {
                            assembly.MemberIds.Add(member.Id);
                        }
                        member.AssemblyId = assembly.Id;
                        break;
                    }
                }

                // A member that already has an assembly skips every later step, even if no
                // neighbour accepted it.
                if (member.AssemblyId != Guid.Empty)
                {
                    continue;
                }

                // Check each assembly in the structure to see if the member can be added
                foreach (var assembly in structure.Assemblies)
                {
                    if (assembly.CanAdd(member))
                    {
                        // Ensure the member is added to the correct assembly
                        if (!assembly.MemberIds.Contains(member.Id))
                        {
                            assembly.MemberIds.Add(member.Id);
                        }
                        member.AssemblyId = assembly.Id;
                        break;
                    }
                }

                // If the member was not added to any assembly, create a new assembly
                if (member.AssemblyId != Guid.Empty)
                {
                    continue;
                }

                if (member.AssemblyId == Guid.Empty)
                {
                    // The new frame is built from the member, and its id is assigned before it is
                    // added to the structure.
                    Frame frame = new(member);
                    member.AssemblyId = frame.Id;
                    structure.Assemblies.Add(frame);
                    frame.Parent = structure;
                }
            }
        }
    }
}
