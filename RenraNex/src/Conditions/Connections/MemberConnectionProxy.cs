/*
 * A condition on a connection that is judged through its members. Each member is paired with the
 * connection, and the MultiProxyCondition base applies the selector and checker to those pairs
 * according to the match type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Conditions.Members;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Connections
{
    [Serializable]
    public class MemberConnectionProxy : MultiProxyCondition<Connection, MemberConnectionPair>
    {
        [JsonConstructor]
        public MemberConnectionProxy(ICondition<MemberConnectionPair> proxySelector, ICondition<MemberConnectionPair> proxyChecker, MatchType matchType)
            : base(proxySelector, proxyChecker, matchType)
        { }
        public MemberConnectionProxy(ICondition<MemberConnectionPair> proxyChecker, MatchType matchType)
            : base(proxyChecker, matchType)
        { }
        /// <summary>
        /// Pairing each member with the connection keeps the connection context, so pair conditions
        /// such as IsTerminal or IsOrthogonal can be used here.
        /// </summary>
        protected override IEnumerable<MemberConnectionPair> GetProxies(Connection value)
            => value.Members
            .Select(m => new MemberConnectionPair(m, value));
    }
}
