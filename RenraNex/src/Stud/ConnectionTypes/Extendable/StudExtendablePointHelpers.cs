/*
 * Uses the C or U member and the R member of the connection. The overlap start is the C or U end
 * nearer the R member, and the extension direction points outward from the C or U member at that
 * end. The designed overlap end is one end of the R member, and the collapsed end lies one R
 * length back from the start. GetOffsetPointAt shifts any of these points along the extension
 * direction.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Utility.Comparers;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    /// <summary>
    /// Resolves named overlap points for a connection holding one C or U and one R section member.
    /// </summary>
    public static class StudExtendablePointHelpers
    {
        // Methods

        public static Point3d GetPointAt(StudExtendablePoint location, Connection connection)
        {
            switch (location)
            {
                case StudExtendablePoint.OverlapStart: return GetOverlapStart(connection);
                case StudExtendablePoint.DesignedOverlapEnd: return GetDesignedOverlapEnd(connection);
                case StudExtendablePoint.CollapsedOverlapEnd: return GetCollapsedOverlapEnd(connection);
                // Any other point value throws NotImplementedException.
                default: throw new System.NotImplementedException();
            }
        }

        public static Point3d GetOffsetPointAt(StudExtendablePoint location, Connection connection, double offset)
        {
            var directionToAdjust = GetExtensionDirection(connection);

            // A positive offset moves the point outward along the extension direction, and a
            // negative one moves it back; for example, an offset of 20 moves the point 20 outward.
            return GetPointAt(location, connection) + (directionToAdjust * offset);
        }

        public static Member GetMemberWithSection(Connection connection, StudSection section)
        {
            // First throws InvalidOperationException when no member has the section; when several
            // do, the first in connection order is used.
            return connection.Members.Where(m => m.MemberType is StudMemberType s && s.Section == section).First();
        }
        private static Point3d GetOverlapStart(Connection connection)
        {
            // The C or U member is the one the R member extends.
            var cMember = connection.Members.First(m => m.MemberType is StudMemberType s && (s.Section == StudSection.C || s.Section == StudSection.U));
            var rMember = GetMemberWithSection(connection, StudSection.R);

            var cPoints = new List<Point3d>(2) { cMember.Axis.Start, cMember.Axis.End };

            // Picks the C or U end with the smaller summed distance to both R ends; OrderBy is
            // stable, so a tie picks the start.
            return cPoints.OrderBy(c => c.DistanceTo(rMember.Axis.Start) + c.DistanceTo(rMember.Axis.End)).First();
        }

        private static Point3d GetDesignedOverlapEnd(Connection connection)
        {
            var rMember = GetMemberWithSection(connection, StudSection.R);
            var rMemberPoints = new List<Point3d>(2) { rMember.Axis.Start, rMember.Axis.End };

            var comparer = new DirectionalComparer<Point3d>(GetExtensionDirection(connection), 0.001);
            // Takes the R end that comes first in the comparer's order along the extension
            // direction, with 0.001 as the comparer's tolerance.
            return rMemberPoints.OrderBy(c => c, comparer).First();
        }

        private static Point3d GetCollapsedOverlapEnd(Connection connection)
        {
            var rMember = GetMemberWithSection(connection, StudSection.R);
            // Moves the overlap start back against the extension direction by the full R member
            // length.
            return GetOverlapStart(connection) + (GetExtensionDirection(connection).Reverse() * rMember.Length);
        }

        public static Vector3d GetExtensionDirection(Connection connection)
        {
            var cMember = connection.Members.First(m => m.MemberType is StudMemberType s && (s.Section == StudSection.C || s.Section == StudSection.U));
            var overlapStart = GetOverlapStart(connection);

            // The comparison is strict, so a tie counts as the end.
            bool isAtStart = overlapStart.DistanceTo(cMember.Axis.Start) < overlapStart.DistanceTo(cMember.Axis.End);
            // At the start the axis direction is reversed, so at either end the result points
            // outward from the C or U member.
            if (isAtStart) { return cMember.Axis.DirectionAtParameter(0.0).Reverse(); }
            else { return cMember.Axis.DirectionAtParameter(1.0); }
        }
    }
}
