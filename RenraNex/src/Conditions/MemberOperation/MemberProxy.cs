/*
 * Runs a member condition on a member–operation pair by handing the wrapped condition the pair's
 * member, leaving the operation out of the check.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Connections;
using RenraNex.Members;
using System;

namespace RenraNex.Conditions.MemberOperation
{
    [Serializable]
    public class MemberProxy : ProxyCondition<MemberOperationPair, Member>
    {
        public MemberProxy(ICondition<Member> condition)
            : base(condition)
        {
        }

        protected override Member GetProxy(MemberOperationPair value)
        {
            return value.Member;
        }
    }
}
