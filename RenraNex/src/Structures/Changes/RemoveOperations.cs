/*
 * Deletes operations from the members of a structure. Every member-operation pair that Condition
 * accepts is removed, and a null Condition, the constructor's default, removes every operation.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Utility.Operations;
using RenraNex.Commands;
using RenraNex.Conditions.MemberOperation;

namespace RenraNex.Structures.Changes;

public class RemoveOperations : Change<Structure>
{
    public ICondition<MemberOperationPair> Condition { get; set; }

    public RemoveOperations(ICondition<MemberOperationPair> condition = null)
    {
        Condition = condition;
    }
    
    public override void Apply(Structure structure)
    {
        foreach (var member in structure.Members)
        {
            // The operation list is copied before the loop because operations are removed from
            // member.Operations while it is being walked.
            foreach (var operation in member.Operations.ToList())
            {
                if (Condition == null || Condition.Check(new MemberOperationPair(member, operation)))
                    member.Operations.Remove(operation);
            }
        }
    }
}
