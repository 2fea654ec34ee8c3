using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
    /// <summary>
    /// Proxies a <see cref="Member"/> matching to a <see cref="Connection"/>.
    /// </summary>
    [System.Serializable]
    public class ConnectionProxy : MultiProxyCondition<Member, Connection>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="proxySelector"></param>
        /// <param name="proxyChecker"></param>
        /// <param name="matchType"></param>
        [JsonConstructor]
        public ConnectionProxy(ICondition<Connection> proxySelector, ICondition<Connection> proxyChecker, MatchType matchType)
            : base(proxySelector, proxyChecker, matchType)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="matchType"></param>
        public ConnectionProxy(ICondition<Connection> condition, MatchType matchType)
            : base(condition, matchType)
        {

        }

        /// <inheritdoc/>
        protected override IEnumerable<Connection> GetProxies(Member value)
        {
            // A member with no connections gives an empty set, and the match type in the base
            // class decides the result for that case.
            return value.Connections;
        }
    }
}
