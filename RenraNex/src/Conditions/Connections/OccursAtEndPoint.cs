/*
 * Condition on a member and connection pair that holds when the connection's intersection lies at
 * either end of the member's analytical axis, within the active project's distance tolerance.
 */
using STUDIO.Core.Conditions;

namespace RenraNex.Conditions.Connections
{

    using RenraNex.Connections;
    using RenraNex.Members;
    using Projects;

    public class OccursAtEndPoint : Condition<(Member, Connection)>
    {
        public override bool Check((Member, Connection) value)
        {
            var member = value.Item1;
            var connection = value.Item2;
            STUDIO.Core.Geometry.Triple intersectionPoint;
            // An explicit intersection point takes precedence. Otherwise the point on the
            // intersection spring closest to the axis is used. With neither, the condition fails.
            if (connection.IntersectionPoint is { } pt)
            {
                intersectionPoint = pt;
            }
            else if (connection.IntersectionSpring is { } curve)
            {
                intersectionPoint = curve.ClosestPointTo(member.AnalyticalAxis);
            }
            else
            {
                return false;
            }

            if (PointsWithinTolerance(member.AnalyticalAxis.Start, intersectionPoint)) return true;
            if (PointsWithinTolerance(member.AnalyticalAxis.End, intersectionPoint)) return true;

            return false;

        }

        private bool PointsWithinTolerance(STUDIO.Core.Geometry.Triple pt1, STUDIO.Core.Geometry.Triple pt2)
        {
            // Inclusive comparison: a distance exactly equal to the tolerance still counts as at
            // the end.
            return pt1.DistanceTo(pt2) <= RenraNexProject.ActiveProject.DistanceTolerance;
        }
    }
}
