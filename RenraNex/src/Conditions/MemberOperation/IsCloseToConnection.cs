/*
 * Checks whether an operation on a member sits within CheckDistance, along the member, of the
 * nearest of that member's connections that pass ConnectionFilter.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Conditions.MemberOperation
{
    [Serializable]
    public class IsCloseToConnection : Condition<MemberOperationPair>
    {
        public double CheckDistance { get; set; }
        public ICondition<Connection> ConnectionFilter { get; set; }

        public IsCloseToConnection(double checkDistance, ICondition<Connection> connectionFilter)
        {
            CheckDistance = checkDistance;
            ConnectionFilter = connectionFilter;
        }

        public override bool Check(MemberOperationPair value)
        {
            // Nothing is excluded here, so every filtered connection of the member is a candidate;
            // the query is deferred and enumerated by both Any and OrderBy.
            IEnumerable<Connection> connections = value.Member.Connections.Where(ConnectionFilter.Check);

            if (!connections.Any())
                return false;

            // Operation.Location and connection parameters are compared directly, so they must
            // share the same parameter scale along the member.
            Connection closestConnection = connections.OrderBy(c => Math.Abs(value.Operation.Location - c.GetConnectionParameter(value.Member.Id))).First();

            double connectionPointParameter = closestConnection.GetConnectionParameter(value.Member.Id) * value.Member.Length;
            double operationParameter = value.Operation.Location * value.Member.Length;

            // Example: Location 0.30 and nearest connection 0.33 on a member of length 1000 give
            // 300 and 330; a CheckDistance of 30 passes and 29 does not.
            return Math.Abs(connectionPointParameter - operationParameter) <= CheckDistance;
        }
    }
}
