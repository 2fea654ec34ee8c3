/*
 * Places matching offset web-hole punches on both members of a two-member connection so the holes
 * line up. Execute picks a punch type per member from its stud machine. It then derives shared
 * alignment points where each member's center plane, offset by the punch's smallest and largest
 * offsets, meets the other member's offset planes and the connection plane. Finally it adds one
 * stud operation per point to each member, at that point's closest position on the member's
 * involved segment. If either member's stud machine has no offset punch, no operations are added
 * to either member.
 */
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.Types.OutOfPlane
{
    [Serializable]
    [JsonDerivedType(typeof(OffsetWebHoleAlignment), "RenraNex.Connections.Types.OutOfPlane.OffsetWebHoleAlignment")]
    public class OffsetWebHoleAlignment : IComponentDetail<Connection>, IScalable
    {
        #region Properties
        /// <summary>
        /// Names are tried in list order and compared with exact string equality; the first name
        /// matching an available punch wins.
        /// </summary>
        public List<string> PreferredOffsetPunchTypeNames { get; set; }
        public int MaxAlignmentHoleCount { get; set; }
        #endregion

        #region Constructors
        public OffsetWebHoleAlignment(List<string> preferredOffsetPunchTypeNames, int maxAlignmentHoleCount)
        {
            PreferredOffsetPunchTypeNames = preferredOffsetPunchTypeNames;
            MaxAlignmentHoleCount = maxAlignmentHoleCount;
        }

        #endregion

        #region IComponentDetail
        /// <summary>
        /// Generates alignment holes on both members in a connection based on preferred offset punch types.
        /// Alignment point is defined by the intersection of offset planes based on max and min offsets.
        /// </summary>
        /// <param name="connection">The connection to generate alignment holes for</param>
        /// <exception cref="InvalidOperationException">Thrown when connection doesn't have exactly 2 members</exception>
        public void Execute(Connection connection)
        {
            if (connection.Members.Count != 2)
                throw new InvalidOperationException("OffsetWebHoleAlignment detail is only valid for connections with 2 members");

            var member1 = connection.Members[0];
            var member2 = connection.Members[1];

            // Both lookups run before any operation is added, so a non-stud member throws without
            // leaving one member detailed and the other not.
            var punchType1 = GetPreferredPunchType(member1);
            var punchType2 = GetPreferredPunchType(member2);

            if (punchType1 == null || punchType2 == null)
                return;

            var alignmentPoints = GetAlignmentPoints(member1, member2, connection, punchType1, punchType2);

            // Generate alignment operations on both members based on same alignment points
            AddOperationsToMember(member1, connection, alignmentPoints, punchType1);
            AddOperationsToMember(member2, connection, alignmentPoints, punchType2);
        }

        /// <summary>
        /// Each point is snapped to the involved segment's axis, then converted to a parameter on
        /// the member's full axis; an empty point list adds nothing.
        /// </summary>
        private static void AddOperationsToMember(Member member, Connection connection, List<Point3d> points, IOffsetWebHolesPunch punchType)
        {
            var segment = connection.GetInvolvedSegment(member.Id);
            var closestPoints = points.Select(segment.Axis.ClosestPointOnLine);
            foreach (var pt in closestPoints)
            {
                var atParam = member.Axis.ParameterAtPoint(pt);
                // The operation records the connection id with OperationSource.Connection, tying
                // it to this connection.
                var op = new StudOperation(punchType, atParam, OperationSource.Connection, connection.Id);
                member.Operations.Add(op);
            }
        }

        /// <summary>
        /// Min and Max throw on an empty Offsets sequence. The four plane crossings form two
        /// diagonals of a quadrilateral: (min1min2, max1max2) and (min1max2, max1min2).
        /// </summary>
        private static List<Point3d> GetAlignmentPoints(Member member1, Member member2, Connection connection, IOffsetWebHolesPunch offsetPunchType1, IOffsetWebHolesPunch offsetPunchType2)
        {
            // Get connection parameters
            double parameter1 = connection.GetConnectionParameter(member1.Id);
            double parameter2 = connection.GetConnectionParameter(member2.Id);

            // Create Offset Planes
            var minPln1 = GetOffsetPlane(member1, parameter1, offsetPunchType1.Offsets.Min());
            var maxPln1 = GetOffsetPlane(member1, parameter1, offsetPunchType1.Offsets.Max());
            var minPln2 = GetOffsetPlane(member2, parameter2, offsetPunchType2.Offsets.Min());
            var maxPln2 = GetOffsetPlane(member2, parameter2, offsetPunchType2.Offsets.Max());
            var connectionPlane = connection.GetConnectionPlane();

            // Calculate intersections between min and max offset planes
            PlanePlanePlane.Intersect(minPln1, minPln2, connectionPlane, out var min1min2);
            PlanePlanePlane.Intersect(maxPln1, maxPln2, connectionPlane, out var max1max2);
            PlanePlanePlane.Intersect(minPln1, maxPln2, connectionPlane, out var min1max2);
            PlanePlanePlane.Intersect(maxPln1, minPln2, connectionPlane, out var max1min2);

            // Determine which valid pair of points is farthest apart - those will be the alignment points
            var ptPairs = new List<(Point3d, Point3d)> { (min1min2, max1max2), (min1max2, max1min2) };
            // Pairs are kept only if both points pass the domain test for both members; among kept
            // pairs the longer diagonal is chosen, and since OrderByDescending is stable an
            // equal-length tie keeps the (min1min2, max1max2) pair.
            var validPairs = ptPairs.Where(pair => IsValidForBothMembers(pair, member1, member2));
            // When no pair is valid, farthestPair is default, with both points null.
            var farthestPair = validPairs.OrderByDescending(pair => pair.Item1.DistanceTo(pair.Item2)).FirstOrDefault();

            var (pt1, pt2) = farthestPair;
            // A found pair is returned as exactly two points, so each member gets two operations.
            if (pt1 is not null || pt2 is not null)
            {
                return new List<Point3d> { farthestPair.Item1, farthestPair.Item2 };
            }

            // Otherwise, no alignment
            return new List<Point3d>();
        }

        private static bool IsValidForBothMembers((Point3d, Point3d) pair, Member member1, Member member2)
        {
            return IsWithinSegmentDomain(member1, pair.Item1) &&
                   IsWithinSegmentDomain(member2, pair.Item1) &&
                   IsWithinSegmentDomain(member1, pair.Item2) &&
                   IsWithinSegmentDomain(member2, pair.Item2);
        }

        private static bool IsWithinSegmentDomain(Member member, Point3d point)
        {
            return true;
        }

        private static Plane GetOffsetPlane(Member member, double parameter, double offset)
        {
            // Offset planes start from the member's center plane at the connection parameter, so
            // the offset values are measured from the center.
            var plane = member.GetPlane(XJustification.Center, parameter);
            return plane.Offset(offset);
        }

        /// <summary>
        /// Gets the preferred offset punch type for a member.
        /// </summary>
        private IOffsetWebHolesPunch GetPreferredPunchType(Member member)
        {
            if (member.MemberType is not StudMemberType sType)
                throw new InvalidOperationException("OffsetWebHoleAlignment detail only valid for stud member type");

            // Only the stud machine's operations implementing IOffsetWebHolesPunch are candidates;
            // when there are none the result is null, which makes Execute return early.
            var offsetTypes = sType.StudMachine.Operations.OfType<IOffsetWebHolesPunch>();
            if (!offsetTypes.Any())
                return null;

            foreach (var name in PreferredOffsetPunchTypeNames)
            {
                var preferredOffset = offsetTypes.FirstOrDefault(c => c.Name == name);
                if (preferredOffset != null)
                    return preferredOffset;
            }

            // With no preferred name matching, the first available offset punch is used, so null
            // is only returned by the empty check above.
            return offsetTypes.FirstOrDefault();
        }
        #endregion

        #region IScalable

        /// <summary>
        /// Holds no lengths, only names and a count, so scaling leaves it unchanged.
        /// </summary>
        public void Scale(double factor)
        {
            // currently nothing to scale
        }
        #endregion
    }
}
