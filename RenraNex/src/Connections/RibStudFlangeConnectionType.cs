/*
 * Defines a connection between one stud and one rib. CanConnect rejects pairs whose member types
 * share a runtime class, and it requires normals near the connection plane and perpendicular to
 * each other. The stud member gets a web punch operation at the intersection, and the rib gets an
 * empty list. Only stud axis ends may be marked for adjustment, and the adjustment itself is
 * always zero. The valid normals and member types for one member depend on the type already set on
 * the other member, so the two members constrain each other as they are assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;

namespace RenraNex.Connections
{
    public class RibStudFlangeConnectionType : ConnectionType
    {
        protected override HashSet<Type> ValidMemberTypeTypes
        {
            get
            {
                // A new set is built on each read and admits both stud and rib types.
                return new HashSet<Type>() { typeof(StudMemberType), typeof(RibMemberType) };
            }
        }

        public override string Name { get; set; } = "Rib - Stud Flange Connection";
        public bool StudStandoff { get; set; } = true;
        [JsonConstructor]
        public RibStudFlangeConnectionType()
        {

        }

        /// <summary>
        /// Returns half the width of each stud type given. Equal widths collapse in the set, so
        /// widths 3.5 and 3.5 give {1.75}. A null input or one with no stud types gives an empty
        /// set.
        /// </summary>
        public override HashSet<double> GetValidIntersectionDistances(IEnumerable<IMemberType> memberTypes)
        {
            HashSet<double> validDistance = new HashSet<double>();
            if (memberTypes != null)
            {
                foreach (IMemberType memberType in memberTypes)
                {
                    if (memberType is StudMemberType studMemberType)
                    {
                       validDistance.Add(studMemberType.Width / 2);
                    }
                }
            }
            return validDistance;
        }

        public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
        {
            Dictionary<Member, List<IOperation>> opsPerMember = new Dictionary<Member, List<IOperation>>();
            List<Member> members = connection.Members;
            Triple intersectionPoint = connection.IntersectionPoint;
            double intersectionAngle = members[0].AnalyticalAxis.DirectionAtPoint(intersectionPoint).AngleWith(members[1].AnalyticalAxis.DirectionAtPoint(intersectionPoint), true);
            intersectionAngle = Math.Min(intersectionAngle, Math.PI - intersectionAngle);

            foreach (Member member in members)
            {
                List<IOperation> memberOps = new List<IOperation>();
                Member otherMember = connection.GetOtherMember(member);

                // Stud branch: adds one punch at the intersection.
                if (member.MemberType is StudMemberType)
                {
                    StudMachine machine = (member.MemberType as StudMemberType).StudMachine;
                    // Looks up the machine's operation named "Web". If it is not a WebThreePunch,
                    // the cast gives null and the operation is built with a null type.
                    WebThreePunch type = machine.GetOperation("Web") as WebThreePunch;
                    // Converts the axis parameter at the intersection into a distance along the
                    // axis. Parameter 0.25 on length 100 gives 25, and FimExporter divides by
                    // length to get back the parameter.
                    double location = member.Axis.ParameterAtPoint(intersectionPoint) * member.Axis.Length;
                    StudOperation op = new StudOperation(type, location);
                    memberOps.Add(op);
                }
                else if (member.MemberType is RibMemberType)
                {
                    IMemberType otherMemberType = otherMember.MemberType;
                    double location = member.Axis.ParameterAtPoint(intersectionPoint);
                    double axisLength = member.Axis.Length;
                }
                // A rib member ends with an empty list because its branch adds no operations.
                opsPerMember[member] = memberOps;
            }

            return opsPerMember;
        }

        public override bool ShouldAdjustAxisPoint(Connection connection, Member member, bool startPoint)
        {
            // Rib axis ends are never adjusted.
            if (member.MemberType is RibMemberType)
            {
                return false;
            }
            Triple memberAxisEnd = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
            Member otherMember = connection.GetOtherMember(member);

            // Uses the closest point on this axis to the other axis, not the intersection points.
            // A stud end therefore qualifies even when the axes do not meet exactly, as long as
            // that closest point is within IntersectionTolerance.
            Triple closestPoint = member.AnalyticalAxis.ClosestPointTo(otherMember.AnalyticalAxis);
            if (memberAxisEnd.DistanceTo(closestPoint) <= connection.IntersectionTolerance)
            {
                return true;
            }

            return false;
        }

        public override double GetAxisAdjustment(Connection connection, Member member, bool startPoint)
        {
            return 0;
        }

        public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
        {
            // After filtering, the other member's current type is removed, so both members cannot
            // get the same type. This matches the same-class rejection in CanConnect.
            List <IMemberType> validMembers = member.Structure.MemberTypes.Where(mt => IsValidConnectionTypeFor(mt)).ToList();
            Member otherMember = connection.GetOtherMember(member);
            if (otherMember.MemberType != null)
            {
                validMembers.Remove(otherMember.MemberType);   
            }
            return validMembers;
        }

        public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
        {
            Triple planarConnectionNormal = connection.GetPlanarConnectionNormal().Normalized();
            Triple svtMembersConnectionNormal = planarConnectionNormal.Cross(member.Axis.DirectionAtPoint(connection.IntersectionPoint)).Normalized();
            Member otherMember = connection.GetOtherMember(member);
            if (otherMember.MemberType != null)
            {
                // If the other member is a stud, this member takes the plane normal pair. If the
                // other has any other type, this member takes the in-plane perpendicular pair.
                if(otherMember.MemberType is StudMemberType)
                {
                    return new List<Triple>() { planarConnectionNormal, planarConnectionNormal.Reverse() };
                }
                return new List<Triple>() { svtMembersConnectionNormal, svtMembersConnectionNormal.Reverse() };
            }

            // With no type on the other member yet, all four candidates are offered.
            return new List<Triple>() { planarConnectionNormal, planarConnectionNormal.Reverse(), svtMembersConnectionNormal, svtMembersConnectionNormal.Reverse() };
        }

        public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
        {
            if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
            {
                return false;
            }

            Member member1 = members.ElementAt(0);
            Member member2 = members.ElementAt(1);

            // Rejects two types of the same runtime class. If either type is null, this check is
            // skipped.
            if (member1.MemberType != null && member2.MemberType != null && member1.MemberType.GetType() == member2.MemberType.GetType())
            {
                return false;
            }

            foreach (Member member in members)
            {
                if (member.Normal != null)
                {
                    // The angle is in degrees. The plane always comes from the first two members,
                    // and each normal must be within tolerance of 0° or 90° to it.
                    double anglebetweenBottomFlangeNormals = Connection.GetPlanarConnectionNormal(member1, member2).AngleWith(member.Normal, false);
                    double angleNorm = Math.Min(anglebetweenBottomFlangeNormals, 180 - anglebetweenBottomFlangeNormals);
                    if (angleNorm >= planarityTolerance && Math.Abs(90 - angleNorm) >= planarityTolerance)
                    {
                        return false;
                    }
                }
            }

            // Both normals must be perpendicular within tolerance. With a tolerance of 2, an angle
            // of 85° gives |85 − 90| = 5 > 2, so the pair is rejected.
            if (member1.Normal != null && member2.Normal != null && Math.Abs(member1.Normal.AngleWith(member2.Normal, false) - 90) > planarityTolerance)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scaling leaves this type unchanged.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
