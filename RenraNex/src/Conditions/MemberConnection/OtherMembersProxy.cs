/*
 * A condition on a member-connection pair that is judged through the other members of the same
 * connection. Each of them is paired with that connection, and the MultiProxyCondition base
 * applies the selector and checker according to the match type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class OtherMembersProxy : MultiProxyCondition<MemberConnectionPair, MemberConnectionPair>
    {
        [JsonConstructor]
        public OtherMembersProxy(ICondition<MemberConnectionPair> proxySelector, ICondition<MemberConnectionPair> proxyChecker, MatchType matchType)
            : base(proxySelector, proxyChecker, matchType)
        { }
        public OtherMembersProxy(ICondition<MemberConnectionPair> proxyChecker, MatchType matchType)
            : base(proxyChecker, matchType)
        { }
        /// <summary>
        /// Members are excluded by Id, not by reference, so any instance with the pair member's Id
        /// is left out. The same connection is reused for every new pair.
        /// </summary>
        protected override IEnumerable<MemberConnectionPair> GetProxies(MemberConnectionPair value)
            => value.Connection.Members
                .Where(m => m.Id != value.Member.Id)
                .Select(m => new MemberConnectionPair(m, value.Connection));
    }
}
