/*
 * Removes members by id from one structure. The structure is regenerated only if it still has
 * members afterwards.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Changes.Structures;
using RenraNex.Commands.Utilities;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures
{
    [Serializable]
    [JsonDerivedType(typeof(RemoveMembers), "RenraNex.Commands.Structures.RemoveMembers")]
    public class RemoveMembers : StructureReplacingCommandBase
    {
        public System.Collections.Generic.List<Guid> MemberIds { get; set; }

        public RemoveMembers(Guid structureId, System.Collections.Generic.List<Guid> memberIds)
            : base(structureId)
        {
            MemberIds = memberIds;
        }

        protected override bool ModifyStructure(Structure newStructure)
        {
            // The fully qualified name selects the change routine in RenraNex.Changes.Structures
            // instead of this command class, which has the same name.
            RenraNex.Changes.Structures.RemoveMembers.Execute(newStructure, MemberIds);
            // If every member has been removed, there is nothing to regenerate and the method
            // returns true. For example, removing the last two of two members skips Regenerate.
            if(newStructure.Members.Count > 0)
            {
                return newStructure.Regenerate();
            }
            return true;
        }
    }
}
