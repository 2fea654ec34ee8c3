/*
 * Builds machining for a stud joined to a rib, in which only the stud is machined.
 * ComputeMemberOperations gives each stud member one "Web" operation, placed at the distance along
 * its axis where the connection's intersection lies. Rib members get an empty list. CanConnect
 * decides which pairs qualify. GetValidMemberTypesFor and GetValidNormalsFor offer choices for one
 * member based on the other member's current type and normal. Axis ends that touch an axis
 * intersection are flagged for adjustment, but the adjustment returned is always zero.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using RenraNex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections
{
    [Serializable]
    [JsonDerivedType(typeof(RibStudWebConnectionType), "RenraNex.Connections.RibStudWebConnectionType")]
    public class RibStudWebConnectionType : ConnectionType
    {
        /// <summary>
        /// Both stud and rib types are allowed here. CanConnect separately refuses a pair whose two
        /// member types are of the same class, so two studs or two ribs fail once both types are
        /// set.
        /// </summary>
        protected override HashSet<Type> ValidMemberTypeTypes => new HashSet<Type>() { typeof(StudMemberType), typeof(RibMemberType) };

        public override string Name { get; set; } = "Rib - Stud Web Connection";

        [JsonConstructor]
        public RibStudWebConnectionType()
        {

        }

        public override Dictionary<Members.Member, List<IOperation>> ComputeMemberOperations(Connection connection)
        {
            Dictionary<Members.Member, List<IOperation>> memberOnbjectDict = new Dictionary<Members.Member, List<IOperation>>();

            List<Members.Member> members = connection.Members;
            // Only the first two members feed the angle, while the loop below visits every member
            // in the list.
            Members.Member member = members[0];
            Members.Member otherMember = members[1];

            var intersection = connection.IntersectionPoint;

            double angle = member.AnalyticalAxis.DirectionAtPoint(intersection).AngleWith(otherMember.AnalyticalAxis.DirectionAtPoint(intersection), true);
            angle = Math.Min(angle, Math.PI - angle);

            foreach (var mem in members)
            {
                List<IOperation> machineOps = new List<IOperation>();

                if(mem.MemberType is StudMemberType)
                {
                    // The "Web" operation is looked up on each stud's own machine, so studs with
                    // different machines can get different punches.
                    WebThreePunch op = (mem.MemberType as StudMemberType).StudMachine.GetOperation("Web") as WebThreePunch;
                    // ParameterAtPoint times Length turns the intersection into a distance from
                    // the axis start, the same kind of position the dimple connection uses for its
                    // operations.
                    double param = (mem.Axis.ParameterAtPoint(intersection) * mem.Axis.Length);
                    StudOperation mop = new StudOperation(op, param);

                    machineOps.Add(mop);
                }

                // Every member gets an entry, even ribs with an empty list, so callers can index
                // the result by any member of the connection.
                memberOnbjectDict[mem] = machineOps;
            }

            return memberOnbjectDict;
        }

        /// <summary>
        /// True when the chosen end of the member's analytical axis lies within
        /// IntersectionTolerance of any point where the two analytical axes intersect. If the axes
        /// do not intersect, the loop finds nothing and the method returns false.
        /// </summary>
        public override bool ShouldAdjustAxisPoint(Connection connection, Members.Member member, bool startPoint)
        {
            var memberPoint = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
            var otherMember = connection.GetOtherMember(member);

            var intersectionPoints = member.AnalyticalAxis.IntersectWith(otherMember.AnalyticalAxis);
            foreach (var ip in intersectionPoints)
            {
                if (memberPoint.DistanceTo(ip) <= connection.IntersectionTolerance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This connection never moves a member end, even when ShouldAdjustAxisPoint reports true.
        /// </summary>
        public override double GetAxisAdjustment(Connection connection, Members.Member member, bool startPoint)
        {
            return 0;
        }

        public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Members.Member member)
        {
            var memberTypes = member.Structure.MemberTypes
                .Where(mt => IsValidConnectionTypeFor(mt))
                .ToList();

            var otherMember = connection.GetOtherMember(member);

            // Removing the other member's current type keeps both members from being offered the
            // same type, in line with the same-class rule in CanConnect.
            if (otherMember.MemberType != null)
                memberTypes.Remove(otherMember.MemberType);

            return memberTypes;
        }

        public override List<Triple> GetValidNormalsFor(Connection connection, Members.Member member)
        {
            var otherMember = connection.GetOtherMember(member);

            // The angle is in degrees, since it is compared with 180, and is taken at parameter
            // 0.5 of each axis. When the axes are parallel or opposed, they span no plane, so the
            // member simply faces opposite the other member's normal, or null is returned if the
            // other member has no normal.
            var axisAngle = member.Axis.DirectionAtParameter(.5).AngleWith(otherMember.Axis.DirectionAtParameter(.5), false);
            var areCoincident = Math.Abs(180 - axisAngle) < connection.PlanarityTolerance;
            var areParallel = axisAngle < connection.PlanarityTolerance;

            if (areCoincident || areParallel)
            {
                return otherMember.Normal != null ? new List<Triple>() { otherMember.Normal.Reverse() } : null;
            }

            var normal = connection.GetPlanarConnectionNormal().Normalized();
            var normals = new List<Triple>() { normal, normal.Reverse() };

            // Drops whichever plane normal equals the other member's normal and leaves its
            // reverse, matching CanConnect's demand that the two normals face opposite ways.
            if (otherMember.Normal != null)
                normals.Remove(connection.GetOtherMember(member).Normal);

            return normals;
        }

        public override bool CanConnect(IEnumerable<Members.Member> members, double distanceTolerance, double planarityTolerance)
        {
            if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
                return false;

            // get the members
            Members.Member member = members.ElementAt(0);
            Members.Member otherMember = members.ElementAt(1);

            // check if they are the same type
            if (member.MemberType != null && otherMember.MemberType != null && member.MemberType.GetType() == otherMember.MemberType.GetType())
                return false;

            // Each member that has a normal must lie within planarityTolerance degrees of parallel
            // or antiparallel to the normal of the plane spanned by the two members. A null plane
            // normal skips the test for that member.
            foreach (var mem in members)
            {
                if (mem.Normal == null)
                    continue;

                var connectionNormal = Connection.GetPlanarConnectionNormal(member, otherMember);
                if (connectionNormal == null)
                    continue;

                var currAngle = connectionNormal.AngleWith(mem.Normal, false);
                if (Math.Min(currAngle, 180 - currAngle) > planarityTolerance)
                {
                    return false;
                }
            }

            // check if the members are coincident
            if (member.Normal != null && otherMember.Normal != null)
            {
                var angle = member.Normal.AngleWith(otherMember.Normal, false);
                // Despite its name, this flag is true when the normals are more than
                // planarityTolerance away from 180 degrees apart. The pair is then refused, so for
                // example normals 170 degrees apart with a tolerance of 5 fail.
                var areCoincident = Math.Abs(angle - 180) > planarityTolerance;

                if (areCoincident)
                    return false;
            }

            return true;
        }

        // must override because we have no internal CTP members
        public override void Scale(double factor)
        {
        }
    }
}
