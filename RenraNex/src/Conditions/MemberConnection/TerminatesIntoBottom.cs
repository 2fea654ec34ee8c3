/*
 * Tests whether the member sits on the lower side of the other member's middle plane at the
 * connection. The involved segment's axis points are projected onto the member's top and bottom
 * planes. Their Z offsets from the other member's middle plane then form a domain.
 */
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class TerminatesIntoBottom : Condition<MemberConnectionPair>
    {
        public override bool Check(MemberConnectionPair value)
        {
            return Check(value.Member, value.Connection);
        }
        public static bool Check(Member member, Connection connection)
        {

            var other = connection.GetOtherMember(member);


            var segment = connection.GetInvolvedSegment(member.Id);

            var top = member.GetPlane(YJustification.Top, connection.GetConnectionParameter(member.Id));
            var bottom = member.GetPlane(YJustification.Bottom, connection.GetConnectionParameter(member.Id));

            List<Point3d> points = new();
            points.AddRange(segment.Axis.Points.Select(top.Project));
            points.AddRange(segment.Axis.Points.Select(bottom.Project));


            var plane = other.GetPlane(YJustification.Middle, connection.GetConnectionParameter(other.Id));

            var domain = new Domain(
                points.Select(point => plane.GetRelativeCoordinatesOf(point).Z)
                );

            // The check passes when the positive extent is no larger than the negative one. A
            // domain of -200..50 passes, and a symmetric domain such as -100..100 passes here and
            // in TerminatesIntoTop.
            return domain.Max <= Math.Abs(domain.Min);

        }
    }
}
