/*
 * Removes from a member every operation that passes MemberOperationCondition; with no condition,
 * all operations are removed.
 */
using RenraNex.Conditions;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Members;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using System.Linq;

namespace RenraNex.Changes.Members
{
    /// <summary>
    /// Remove an operation from a <see cref="Member"/>.
    /// </summary>
    public class RemoveOperations : Change<Member>
    {
        public ICondition<MemberOperationPair> MemberOperationCondition { get; set; }

        public RemoveOperations(ICondition<MemberOperationPair> memberOperationCondition = null)
        {
            MemberOperationCondition = memberOperationCondition;
        }

        public override void Apply(Member member)
        {
            // The loop walks a ToList snapshot so that removing from member.Operations does not
            // alter the sequence being enumerated.
            foreach (var op in member.Operations.ToList())
            {
                if (MemberOperationCondition == null || MemberOperationCondition.Check(new MemberOperationPair(member, op)))
                {
                    member.Operations.Remove(op);
                }
            }
        }
    }
}
