/*
 * Checks whether another connection on the same member, among those passing ConnectionFilter, lies
 * within CheckDistance of the pair's connection, measured along the member.
 */
using STUDIO.Core.Conditions;
using RenraNex.Connections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class IsCloseToOtherConnection : Condition<MemberConnectionPair>
    {
        public double CheckDistance { get; set; }
        public ICondition<Connection> ConnectionFilter { get; set; }

        public IsCloseToOtherConnection(double checkDistance, ICondition<Connection> connectionFilter)
        {
            CheckDistance = checkDistance;
            ConnectionFilter = connectionFilter;
        }

        public override bool Check(MemberConnectionPair value)
        {
            // The pair's own connection is excluded by != comparison; the query is deferred, so
            // ConnectionFilter runs again when Any and OrderBy each enumerate it.
            IEnumerable<Connection> connections = value.Member.Connections.Where(c => c != value.Connection).Where(ConnectionFilter.Check);
            
            // With no other matching connection there is nothing nearby, so the check fails.
            if (!connections.Any())
                return false;

            // The nearest is picked by parameter difference, which ranks the same as the length
            // distance computed next because both sides are scaled by the same length.
            Connection closestConnection = connections.OrderBy(c => Math.Abs(value.Connection.GetConnectionParameter(value.Member.Id) - c.GetConnectionParameter(value.Member.Id))).First();

            double closestParameter = closestConnection.GetConnectionParameter(value.Member.Id) * value.Member.Length;
            double parameter = value.Connection.GetConnectionParameter(value.Member.Id) * value.Member.Length;

            // Example: parameters 0.50 and 0.52 on a member of length 2000 give 1000 and 1040, a
            // gap of 40 that passes when CheckDistance is 40 or more.
            return Math.Abs(closestParameter - parameter) <= CheckDistance;
        }
    }
}
