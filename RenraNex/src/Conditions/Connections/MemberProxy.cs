/*
 * A condition on a connection that is judged through its members alone. The MultiProxyCondition
 * base applies the member selector and checker according to the match type.
 */
using System;
using System.Collections.Generic;
using RenraNex.Conditions.Members;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Connections
{
    [Serializable]
    public class MemberProxy : MultiProxyCondition<Connection, Member>
    {
        [JsonConstructor]
        public MemberProxy(ICondition<Member> proxySelector, ICondition<Member> proxyChecker, MatchType matchType)
            : base(proxySelector, proxyChecker, matchType)
        { }
        public MemberProxy(ICondition<Member> proxyChecker, MatchType matchType)
            : base(proxyChecker, matchType)
        { }
        /// <summary>
        /// The members are passed without the connection, so only plain member conditions apply
        /// here.
        /// </summary>
        protected override IEnumerable<Member> GetProxies(Connection value)
            => value.Members;
    }

}
