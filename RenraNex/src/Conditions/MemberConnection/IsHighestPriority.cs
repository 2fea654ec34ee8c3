/*
 * Asks a connection's type whether the given member has top priority in that connection; the
 * static overload lets callers test a member and connection without building a pair.
 */
using STUDIO.Core.Conditions;
using RenraNex.Connections;
using RenraNex.Members;
using System;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class IsHighestPriority : Condition<MemberConnectionPair>
    {
        public override bool Check(MemberConnectionPair value)
        {
            return Check(value.Member, value.Connection);
        }

        public static bool Check(Member member, Connection connection)
        {
            // Priority is decided only by the connection type, so a connection without one cannot
            // be judged and throws instead of returning false.
            if (connection.ConnectionType is null)
                throw new InvalidOperationException("Cannot determine priority for members in a connection without a valid connection type");
            return connection.ConnectionType.IsHighestPriority(member, connection);
        }
    }
}
