/*
 * Bundles a member with one of its operations so operation conditions can also read the member's
 * length, axis, connections and other operations.
 */
using RenraNex.Members;
using RenraNex.Operations;

namespace RenraNex.Conditions.MemberOperation
{
    public class MemberOperationPair
    {
        public Member Member { get; set; }
        public IOperation Operation { get; set; }

        public MemberOperationPair(Member member, IOperation operation)
        {
            Member = member;
            Operation = operation;
        }
    }
}
