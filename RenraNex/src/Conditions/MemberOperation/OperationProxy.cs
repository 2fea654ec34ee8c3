/*
 * Runs an operation condition on a member–operation pair: GetProxy gives the base ProxyCondition
 * the pair's operation, so the member plays no part in the wrapped check.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Operations;
using System;

namespace RenraNex.Conditions.MemberOperation
{
    [Serializable]
    public class OperationProxy : ProxyCondition<MemberOperationPair, IOperation>
    {
        public OperationProxy(ICondition<IOperation> condition)
            : base(condition)
        {
        }

        protected override IOperation GetProxy(MemberOperationPair value)
        {
            return value.Operation;
        }
    }
}
