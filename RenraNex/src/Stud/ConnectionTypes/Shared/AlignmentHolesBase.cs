/*
 * Punches matching alignment holes in both members of a two-member connection. Execute chooses a
 * punch type for each member from the machine operations that match the subclass's
 * AllowedOperationTypes, preferring names from GetPunchOptionNames. It then intersects each
 * member's minimum and maximum offset planes with the connection plane. The widest point pair
 * lying within both involved segments is kept, and each member gets one punch per point at its
 * axis parameter. Subclasses may override the offset and plane methods to change where the holes
 * fall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Stud.ConnectionTypes.Shared
{
    public abstract class AlignmentHolesBase : IComponentDetail<Connection>, IScalable
    {
        /// <summary>
        /// Matched with IsInstanceOfType, so derived and implementing types count too.
        /// </summary>
        protected abstract List<Type> AllowedOperationTypes { get; }

        [System.Text.Json.Serialization.JsonConverter(typeof(STUDIO.Core.Serialization.ColorJsonConverter))]
        public System.Drawing.Color Color { get; set; }

        protected AlignmentHolesBase() { }

        protected AlignmentHolesBase(System.Drawing.Color color) { Color = color; }

        public void Execute(Connection connection)
        {
            // Any member count other than two throws.
            if (connection.Members.Count != 2)
                throw new InvalidOperationException("Alignment holes detail is only valid for connections with 2 members");
            Member member1 = connection.Members[0];
            Member member2 = connection.Members[1];
            IMachine1dPunchType operationType1 = GetPreferredPunchType(member1, GetPunchOptionNames(member1, connection));
            IMachine1dPunchType operationType2 = GetPreferredPunchType(member2, GetPunchOptionNames(member2, connection));
            // If either member lacks a usable punch, neither member gets holes.
            if (operationType1 == null || operationType2 == null)
                return;
            List<Point3d> alignmentPoints = GetAlignmentPoints(member1, member2, connection, operationType1, operationType2);
            AddOperationsToMember(member1, connection, alignmentPoints, operationType1);
            AddOperationsToMember(member2, connection, alignmentPoints, operationType2);
        }

        private static void AddOperationsToMember(
          Member member,
          Connection connection,
          List<Point3d> points,
          IMachine1dPunchType opType)
        {
            MemberSegment involvedSegment = connection.GetInvolvedSegment(member.Id);
            // Each point is projected onto the involved segment's axis, then given as a parameter
            // on the whole member axis. A single-point pair like (A1, A1) yields two punches at
            // the same location.
            foreach (double location in points.Select(p => involvedSegment.Axis.ClosestPointOnLine(p, false)).Select(p => member.Axis.ParameterAtPoint(p)))
                member.Operations.Add(new Machine1dPunch(opType, location, OperationSource.Connection, connection.Id));
        }

        protected virtual IEnumerable<double> GetOffsets(
          Member member,
          Connection connection,
          IMachine1dPunchType opType)
        {
            // Offset web holes give all their offsets, a flange hole gives its single
            // VerticalOffset, and flange holes give their offsets. Any other type gives an empty
            // sequence, on which the Min and Max calls in GetAlignmentPoints throw.
            return opType is Operations.Types.IOffsetWebHolesPunch offsetWebHolesPunch ? offsetWebHolesPunch.Offsets :
              opType is Operations.Types.IFlangeHolePunch flangeHolePunch ? new[] { flangeHolePunch.VerticalOffset } :
                  (opType is Operations.Types.IFlangeHolesPunch flangeHolesPunch ? flangeHolesPunch.Offsets :
                      Array.Empty<double>());
        }

        protected virtual Plane GetNeutralPlane(
          Member member,
          Connection connection,
          double parameter,
          IMachine1dPunchType opType)
        {
            // When the normals' absolute dot product exceeds 0.5 (for example 1 for parallel
            // normals), the centred X plane is used; otherwise the middle Y plane is used.
            return Math.Abs((connection.GetPlanarConnectionNormal()).Dot(connection.GetLocalMemberNormal(member.Id))) > 0.5 ? member.GetPlane(XJustification.Center, parameter) : member.GetPlane(YJustification.Middle, parameter);
        }

        protected virtual Plane GetOffsetPlane(
          Member member,
          Connection connection,
          double parameter,
          double offset,
          IMachine1dPunchType opType)
        {
            return GetNeutralPlane(member, connection, parameter, opType).Offset(offset);
        }

        private List<Point3d> GetAlignmentPoints(
          Member member1,
          Member member2,
          Connection connection,
          IMachine1dPunchType opType1,
          IMachine1dPunchType opType2)
        {
            double connectionParameter1 = connection.GetConnectionParameter(member1.Id);
            double connectionParameter2 = connection.GetConnectionParameter(member2.Id);
            // The smallest and largest offsets give two planes per member. For example, offsets
            // {-1, 1} give planes one unit either side of the neutral plane.
            Plane member1MinPlane = GetOffsetPlane(member1, connection, connectionParameter1, GetOffsets(member1, connection, opType1).Min(), opType1);
            Plane member1MaxPlane = GetOffsetPlane(member1, connection, connectionParameter1, GetOffsets(member1, connection, opType1).Max(), opType1);
            Plane member2MinPlane = GetOffsetPlane(member2, connection, connectionParameter2, GetOffsets(member2, connection, opType2).Min(), opType2);
            Plane member2MaxPlane = GetOffsetPlane(member2, connection, connectionParameter2, GetOffsets(member2, connection, opType2).Max(), opType2);
            Plane connectionPlane = connection.GetConnectionPlane();
            PlanePlanePlane.Intersect(member1MinPlane, member2MinPlane, connectionPlane, out Point3d pointA1);
            PlanePlanePlane.Intersect(member1MaxPlane, member2MaxPlane, connectionPlane, out Point3d pointA2);
            PlanePlanePlane.Intersect(member1MinPlane, member2MaxPlane, connectionPlane, out Point3d pointB1);
            PlanePlanePlane.Intersect(member1MaxPlane, member2MinPlane, connectionPlane, out Point3d pointB2);
            (Point3d, Point3d) best = new List<(Point3d, Point3d)>(6)
            {
        (pointA1, pointA2),
        (pointB1, pointB2),
        (pointA1, pointA1),
        (pointA2, pointA2),
        (pointB1, pointB1),
        (pointB2, pointB2)
            }.Where(pair => IsValidForBothMembers(pair, member1, member2, connection)).OrderByDescending(pair => pair.Item1.DistanceTo(pair.Item2)).FirstOrDefault();
            // FirstOrDefault yields a pair of nulls when nothing passed, and an empty list is then
            // returned.
            if (!(best.Item1 is null) || !(best.Item2 is null))
                return new List<Point3d>(2)
            {
        best.Item1,
        best.Item2
            };
            return new List<Point3d>();
        }

        private static bool IsValidForBothMembers(
          (Point3d, Point3d) pair,
          Member member1,
          Member member2,
          Connection connection)
        {
            // Both points must lie within both members' involved segments.
            return IsWithinSegmentDomain(member1, pair.Item1, connection) && IsWithinSegmentDomain(member2, pair.Item1, connection) && IsWithinSegmentDomain(member1, pair.Item2, connection) && IsWithinSegmentDomain(member2, pair.Item2, connection);
        }

        private static bool IsWithinSegmentDomain(Member member, Point3d point, Connection connection)
        {
            MemberSegment involvedSegment = connection.GetInvolvedSegment(member.Id);
            // A point counts as inside when it is on or past the start plane, whose normal points
            // along the segment, and on or before the end plane, whose normal is reversed. Points
            // exactly at the ends pass.
            return (from p in new List<Plane>(2)
            {
        new Plane(involvedSegment.Axis.Start, involvedSegment.Direction),
        new Plane(involvedSegment.Axis.End, involvedSegment.Direction.Reverse())
            } select p).All(p => p.GetRelativeCoordinatesOf(point).Z >= 0.0);
        }

        private IMachine1dPunchType GetPreferredPunchType(
          Member member,
          List<string> preferredOffsetPunchTypeNames)
        {
            // Members whose machine is not an IPunchMachine1d throw.
            if (!(member.MemberType?.Machine is IPunchMachine1d machine))
                throw new InvalidOperationException("Alignment holes detail only valid for punch machines");
            // Allowed types decide whether a punch is used at all. A preferred name can then
            // pick only among the allowed operations on the machine.
            IEnumerable<IMachine1dPunchType> source = machine.Operations.Where(op => AllowedOperationTypes.Any(allowed => allowed.IsInstanceOfType(op)));
            // With no allowed operation on the machine, null is returned and Execute adds nothing.
            if (source == null || !source.Any())
                return null;
            // Preferred names are tried in order, and the first name found among allowed
            // operations wins. Otherwise the first allowed operation is used.
            foreach (string name in preferredOffsetPunchTypeNames)
            {
                IMachine1dPunchType type = source.FirstOrDefault(c => c.Name == name);
                if (type != null)
                    return type;
            }
            return source.FirstOrDefault();
        }

        protected abstract List<string> GetPunchOptionNames(
          Member member,
          Connection connection);

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Scale(double factor)
        {
        }
    }
}
