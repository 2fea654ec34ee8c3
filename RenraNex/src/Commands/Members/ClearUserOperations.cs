/*
 * Clears every operation whose source is the user from each listed member of one structure. The
 * work is done on the structure that the base class passes to ModifyStructure.
 */
using RenraNex.Commands.Utilities;
using RenraNex.Operations;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Members
{
    [Serializable]
    [JsonDerivedType(typeof(ClearUserOperations), "RenraNex.Commands.Members.ClearUserOperations")]
    public class ClearUserOperations : StructureReplacingCommandBase
    {
        public IEnumerable<Guid> MemberIds { get; set; }

        public ClearUserOperations(Guid structureId, IEnumerable<Guid> memberIds)
            : base(structureId)
        {
            MemberIds = memberIds;
        }

        protected override bool ModifyStructure(Structure newStructure)
        {
            // Members are handled in the order given. If a later id is missing, the earlier
            // members on newStructure have already been cleared when false is returned.
            foreach(var memberId in MemberIds)
            {
                // A failed lookup and a null entry are treated the same way, and both end the loop
                // with false.
                if(!newStructure.Members.TryGet(memberId, out var member) || member == null)
                {
                    return false;
                }

                member.ClearOperationsOfType(OperationSource.User);
            }
            return true;
        }
    }
}
