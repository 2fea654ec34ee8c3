/*
 * A condition on a member-connection pair. It tests whether the member ends at this connection. An
 * axis end point must lie within the other member's cross-section, and the connection must be the
 * member's first connection (for the start) or last (for the end) by parameter. The start is tried
 * before the end.
 */
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;
using System.Linq;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class IsTerminal : Condition<MemberConnectionPair>
    {
        public override bool Check(MemberConnectionPair value)
        {
            return Check(value.Member, value.Connection);
        }
        public static bool Check(Member member, Connection connection, bool checkStart = true, bool checkEnd = true)
        {

            var other = connection.GetOtherMember(member);

            //check if the limits of the other Member actually extend to the axis of the checked
            var otherMiddlePlane = other.GetPlane(YJustification.Middle, connection.GetConnectionParameter(other.Id));
            var otherCenterPlane = other.GetPlane(XJustification.Center, connection.GetConnectionParameter(other.Id));


            // The domain spans the parameters of all the member's connections. With connections at
            // 0, 2.5 and 6, only the one at 0 can be a start and only the one at 6 an end.
            var domain = new Domain(member.Connections.Select(c => c.GetConnectionParameter(member.Id)));

            if (checkStart && EndPointIsTerminal(member.Axis.Analytical.Start, otherMiddlePlane, otherCenterPlane, other.MemberType, connection.DistanceTolerance)
               && connection.GetConnectionParameter(member.Id) <= domain.Min)
                return true;
            else if (checkEnd && EndPointIsTerminal(member.Axis.Analytical.End, otherMiddlePlane, otherCenterPlane, other.MemberType, connection.DistanceTolerance)
                && connection.GetConnectionParameter(member.Id) >= domain.Max)
                return true;


            return false;


            bool EndPointIsTerminal(Point3d endPoint, Plane otherMemberMiddle, Plane otherMemberCenter, IMemberType otherMemberType, double tolerance)
            {
                var distWeb = Math.Abs(otherMemberMiddle.GetRelativeCoordinatesOf(endPoint).Z);

                var distFlange = Math.Abs(otherMemberCenter.GetRelativeCoordinatesOf(endPoint).Z);


                // With height 300, width 150 and tolerance 1, a point 140 from the middle plane
                // and 70 from the center plane passes. A point 160 from the middle plane fails.
                return distWeb <= otherMemberType.Height / 2 + tolerance && distFlange <= otherMemberType.Width / 2 + tolerance;

            }
        }
    }
}
