/*
 * Decides whether two members run alongside each other: their axes must come within
 * MaxAxesDistance at a shared closest point, be parallel there within AngularTolerance, and the
 * straight segments at that point must overlap by at least MinOverlapPercentage of each segment's
 * length.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;

namespace RenraNex.Conditions.MemberMember
{
    [Serializable]
    public class AreSideBySide : Condition<MemberMemberPair>
    {
        public double AngularTolerance { get; set; } = 0.01;
        public double MaxAxesDistance { get; set; } = 4;
        /// <summary>
        /// A fraction, not a percent: 0.9 asks for 90 percent overlap of each segment.
        /// </summary>
        public double MinOverlapPercentage { get; set; } = 0.9;

        public override bool Check(MemberMemberPair value)
        {
            Member member1 = value.Member1;
            Member member2 = value.Member2;

            // One point is found from member1's analytical axis toward member2's and mapped back
            // to a parameter on each axis, so both members are evaluated at matching positions.
            Point3d closestPoint = member1.Axis.Analytical.ClosestPointTo(member2.Axis.Analytical);
            double param1 = member1.Axis.ParameterAtPoint(closestPoint);
            double param2 = member2.Axis.ParameterAtPoint(closestPoint);

            Point3d point1 = member1.Axis.PointAtParameter(param1);
            Point3d point2 = member2.Axis.PointAtParameter(param2);

            if (point1.DistanceTo(point2) > MaxAxesDistance)
                return false;

            Vector3d axisDir1 = member1.Axis.DirectionAtParameter(param1);
            Vector3d axisDir2 = member2.Axis.DirectionAtParameter(param2);

            if (!axisDir1.IsParallelTo(axisDir2, AngularTolerance))
                return false;

            // Only the segment containing each parameter takes part, so the overlap is judged on
            // those segments rather than on the whole axes.
            Line axis1 = member1.Axis.GetSegmentAt(param1).Axis;
            Line axis2 = member2.Axis.GetSegmentAt(param2).Axis;

            Line? overlapOfAxes = Line.CreateBooleanIntersection(new[] { axis1, axis2 }, null);

            // With no overlap the pair fails, unless MinOverlapPercentage is zero or less, which
            // turns the overlap requirement off.
            if (overlapOfAxes is null && MinOverlapPercentage > 0)
                return false;

            if (!(overlapOfAxes is null))
            {
                double percent1 = overlapOfAxes.Length / axis1.Length;
                double percent2 = overlapOfAxes.Length / axis2.Length;

                // Both fractions must pass: segments of 1000 and 1200 overlapping by 950 give 0.95
                // and about 0.79, so with the 0.9 default the pair fails because of the longer
                // segment.
                if (percent1 < MinOverlapPercentage || percent2 < MinOverlapPercentage)
                    return false;
            }

            return true;
        }
    }
}
