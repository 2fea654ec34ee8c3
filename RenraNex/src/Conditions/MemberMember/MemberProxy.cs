/*
 * Lets a member condition judge both members of a pair: GetProxies yields Member1 then Member2,
 * and the base MultiProxyCondition, set up with the checker, an optional selector and a MatchType,
 * evaluates them.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.MemberMember
{
    [Serializable]
    public class MemberProxy : MultiProxyCondition<MemberMemberPair, Member>
    {
        /// <summary>
        /// System.Text.Json uses this constructor when reading the condition back, so its parameter
        /// names must keep matching the properties they fill.
        /// </summary>
        [JsonConstructor]
        public MemberProxy(ICondition<Member> proxySelector, ICondition<Member> proxyChecker, MatchType matchType)
            : base(proxySelector, proxyChecker, matchType)
        {
        }

        public MemberProxy(ICondition<Member> proxyChecker, MatchType matchType)
            : base(proxyChecker, matchType)
        {
        }

        protected override IEnumerable<Member> GetProxies(MemberMemberPair value)
        {
            return [value.Member1, value.Member2];
        }
    }
}
