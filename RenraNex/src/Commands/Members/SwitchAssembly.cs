/*
 * Structure-replacing command that moves members into one target assembly. For each member id,
 * ModifyStructure, called with the new structure the base class supplies, points the member at
 * AssemblyId and adds it to the target's member list. It then removes the member from its previous
 * assembly and deletes that assembly once it has no members left. A missing member or target
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenraNex.Commands.Utilities;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Members;
using RenraNex.Assemblies;

namespace RenraNex.Commands.Members
{
    /// <summary>
    /// Move a member from one assembly to another.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(SwitchAssembly), "RenraNex.Commands.Members.SwitchAssembly")]
    public class SwitchAssembly : StructureReplacingCommandBase
    {
        public IEnumerable<Guid> MemberIds { get; set; }
        public Guid AssemblyId { get; set; }

        public SwitchAssembly(Guid structureId, IEnumerable<Guid> memberIds, Guid assemblyId) : base(structureId)
        {
            MemberIds = memberIds;
            AssemblyId = assemblyId;
        }

        protected override bool ModifyStructure(Structure newStructure)
        {
            foreach (var memberId in MemberIds)
            {
                if (!newStructure.Members.TryGet(memberId, out var member))
                    throw new InvalidOperationException("Member does not exist in structure.");
                // Captured before AssemblyId is reassigned, so it names the assembly the member is
                // leaving.
                var oldAssembly = member.Assembly;

                if (!newStructure.Assemblies.TryGet(AssemblyId, out var newAssembly))
                    throw new InvalidOperationException("Assembly does not exist in the structure.");

                member.AssemblyId = AssemblyId;
                newAssembly.MemberIds.Add(memberId);
                oldAssembly.MemberIds.Remove(memberId);
                // An assembly emptied by the move is removed from the structure rather than left
                // with no members.
                if (oldAssembly.MemberIds.Count == 0)
                    newStructure.Assemblies.Remove(oldAssembly);
            }
            return true;
        }
    }
}
