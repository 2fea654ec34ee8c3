using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.Changes;
using System;

namespace RenraNex.Changes.Members

{
    /// <summary>
    /// Changes the <see cref="Member.AssemblyId"/> of a <see cref="Member"/>.
    /// </summary>
    public class SetAssembly : Change<Member>
    {
        public Guid AssemblyId { get; set; }

        public SetAssembly(Guid assemblyId)
        {
            AssemblyId = assemblyId;
        }

        public override void Apply(Member value)
        {
            // Reassigning to the current assembly would otherwise remove it from its own member
            // list.
            if (value.AssemblyId == AssemblyId) { return; }

            var oldAssembly = value.Assembly;
            if (oldAssembly != null)
            {
                // Remove the old assembly's member id.
                oldAssembly.MemberIds.Remove(value.Id);

                // Remove the old assembly if it's empty.
                if (oldAssembly.MemberIds.Count == 0)
                {
                    // An assembly left with no members is deleted from the structure.
                    value.Structure.Assemblies.Remove(oldAssembly);
                }
            }

            // Guid.Empty means detach. The member is removed from the old assembly but joins no
            // new one.
            if (AssemblyId == Guid.Empty)
            {
                // Assembly ID was empty; indicating that the member was detached.
                value.AssemblyId = Guid.Empty;
                return;
            }

            // Check that the new assembly exists.
            if (!value.Structure.Assemblies.TryGet(AssemblyId, out var newAssembly))
            {
                // The old assembly has already been changed when this throws, so the member ends
                // up detached from it.
                throw new InvalidOperationException($"Assembly with ID {AssemblyId} does not exist in the structure.");
            }

            // Reassign the assembly ID.
            value.AssemblyId = AssemblyId;
            newAssembly.MemberIds.Add(value.Id);
        }
    }
}
