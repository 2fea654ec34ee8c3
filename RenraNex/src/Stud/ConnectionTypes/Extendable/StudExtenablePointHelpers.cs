/*
 * Computes reference points and the extension direction of an extendable stud connection from its
 * member axes. GetPointAt dispatches a named point to its helper, and GetOffsetPointAt moves that
 * point along the extension direction. GetOverlapStart feeds both the collapsed end and the
 * direction, so most calls compute it more than once. A connection with no C or U member makes
 * First throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Utility.Comparers;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    /// <summary>
    /// Points along an extension, built from the first C or U member and the first R member in the
    /// connection.
    /// </summary>
    public static class StudExtenablePointHelpers
    {
        public static Point3d GetPointAt(StudExtendablePoint location, Connection connection)
        {
            switch (location)
            {
                case StudExtendablePoint.OverlapStart:
                    return GetOverlapStart(connection);
                case StudExtendablePoint.DesignedOverlapEnd:
                    return GetDesignedOverlapEnd(connection);
                case StudExtendablePoint.CollapsedOverlapEnd:
                    return GetCollapsedOverlapEnd(connection);
                default:
                    // Any other enum value throws NotImplementedException.
                    throw new NotImplementedException();
            }
        }

        public static Point3d GetOffsetPointAt(StudExtendablePoint location, Connection connection, double offset)
        {
            // The offset is applied along the extension direction, so a negative offset moves
            // against it.
            return GetPointAt(location, connection) + GetExtensionDirection(connection) * offset;
        }

        /// <summary>
        /// Throws when no member has the section, so every helper here needs an R member.
        /// </summary>
        private static Member GetMemberWithSection(Connection connection, StudSection section)
        {
            return connection.Members.Where(m => m.MemberType is StudMemberType stud && stud.Section == section).First();
        }

        private static Point3d GetOverlapStart(Connection connection)
        {
            var cMember = connection.Members.First(m => m.MemberType is StudMemberType stud && (stud.Section == StudSection.C || stud.Section == StudSection.U));
            var rMember = GetMemberWithSection(connection, StudSection.R);
            // Picks the C or U axis end with the smaller summed distance to both R ends. With C
            // ends at 0 and 10 and R from 8 to 12 on the same line, the sums are 20 and 4, so 10
            // is chosen; on a tie the start comes first.
            return ( new List<Point3d>(2) { cMember.Axis.Start, cMember.Axis.End } ).OrderBy(c => c.DistanceTo(rMember.Axis.Start) + c.DistanceTo(rMember.Axis.End)).First();
        }

        private static Point3d GetDesignedOverlapEnd(Connection connection)
        {
            var rMember = GetMemberWithSection(connection, StudSection.R);

            var list = new List<Point3d>(2);
            list.Add(rMember.Axis.Start);
            list.Add(rMember.Axis.End);

            // The two R ends are ordered by the comparer built on the extension direction, with
            // 0.001 as its tolerance, and the first end in that order is returned.
            var comparer = new DirectionalComparer<Point3d>(GetExtensionDirection(connection), 0.001);
            return list.OrderBy(c => c, comparer).First();
        }

        private static Point3d GetCollapsedOverlapEnd(Connection connection)
        {
            var rLength = GetMemberWithSection(connection, StudSection.R).Length;
            // Steps back from the overlap start against the extension direction by the R member's
            // length. With the start at 10, a unit +X direction and an R length of 4, the result
            // is 6.
            return GetOverlapStart(connection) + GetExtensionDirection(connection).Reverse() * rLength;
        }

        public static Vector3d GetExtensionDirection(Connection connection)
        {
            var cMember = connection.Members.First(m => m.MemberType is StudMemberType stud && (stud.Section == StudSection.C || stud.Section == StudSection.U));
            var overlapStart = GetOverlapStart(connection);

            // When the overlap start is closer to the axis start, the reversed direction at
            // parameter 0 is returned; otherwise the direction at parameter 1 is returned,
            // including on a tie.
            return overlapStart.DistanceTo(cMember.Axis.Start) < overlapStart.DistanceTo(cMember.Axis.End)
                ? cMember.Axis.DirectionAtParameter(0).Reverse()
                : cMember.Axis.DirectionAtParameter(1);
        }
    }
}
