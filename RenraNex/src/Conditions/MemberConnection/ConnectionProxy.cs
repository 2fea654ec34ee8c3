/*
 * Lets a condition written for connections run on a member–connection pair: the base
 * ProxyCondition receives the pair and GetProxy hands it the pair's connection to check.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Connections;
using RenraNex.Members;
using System;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class ConnectionProxy : ProxyCondition<MemberConnectionPair, Connection>
    {
        public ConnectionProxy(ICondition<Connection> condition)
            : base(condition)
        {
        }

        protected override Connection GetProxy(MemberConnectionPair value)
        {
            return value.Connection;
        }
    }
}
