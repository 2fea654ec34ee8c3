/*
 * Adapts a plain member condition to member-connection pairs by checking only the pair's member
 * and ignoring the connection.
 */
using System;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class MemberProxy : ProxyCondition<MemberConnectionPair, Member>
    {
        public MemberProxy(ICondition<Member> condition) : base(condition) { }
        protected override Member GetProxy(MemberConnectionPair value)
            => value.Member;
    }
}
