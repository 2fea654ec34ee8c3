/*
 * Joins two non-parallel studs whose normals are at right angles. CanConnect needs each set normal
 * to be parallel or perpendicular to the connection plane normal, the members to be non-parallel
 * and, when both normals are set, the normals to be perpendicular; GetValidNormalsFor offers
 * choices that fit those rules. ComputeMemberOperations picks the member whose normal lies most in
 * the connection plane and finds a dimple point along the other member. It then gives both members
 * web punches at two points mirrored about that dimple point along the first member.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using static RenraNex.Operations.StudOperations;

namespace RenraNex.Connections
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(StudFlangeWebConnectionType), "RenraNex.Connections.StudFlangeWebConnectionType")]
    public class StudFlangeWebConnectionType : ConnectionType
    {
        public override string Name { get; set; } = "Stud Flange to Web Connection";

        protected override HashSet<Type> ValidMemberTypeTypes
        {
            get
            {
                return new HashSet<Type>
                {
                    typeof(StudMemberType)
                };
            }
        }

        [JsonConstructor]
        public StudFlangeWebConnectionType()
        {

        }

        public override HashSet<double> GetValidIntersectionDistances(IEnumerable<IMemberType> memberTypes)
        {
            HashSet<double> validDistances = new HashSet<double>();
            if (memberTypes != null)
            {
                foreach (var memberType in memberTypes)
                {
                    if (memberType is StudMemberType)
                    {
                        // Each stud type contributes half its width, so 90 gives 45. Non-stud
                        // types are skipped, and a null input yields an empty set.
                        validDistances.Add((memberType as StudMemberType).Width / 2);
                    }
                }
            }

            return validDistances;
        }

        public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
        {
            Dictionary<Member, List<IOperation>> mOps = new Dictionary<Member, List<IOperation>>();
            var members = connection.Members;
            int n = 2;
            var intersection = connection.IntersectionPoint;
            var theta = members[0].AnalyticalAxis.DirectionAtPoint(intersection).AngleWith(members[1].AnalyticalAxis.DirectionAtPoint(intersection), true);
            var connectionNormal = connection.GetPlanarConnectionNormal();
            // Sorting by ascending |dot| puts first the member whose normal is closest to
            // perpendicular to the connection normal, that is, lying in the plane. With dots of
            // 0.02 and 0.99, the first member becomes m.
            var orderedMembersByConnectionNormalPerpendicularity = members.OrderBy(m => Math.Abs(m.Normal.Dot(connectionNormal))).ToList();
            var m = orderedMembersByConnectionNormalPerpendicularity[0];
            var cp = orderedMembersByConnectionNormalPerpendicularity[1];
            var mType = m.MemberType as StudMemberType;
            var cpType = cp.MemberType as StudMemberType;

            var mDir = m.Axis.DirectionAtPoint(intersection).Normalized();
            var cpDir = cp.Axis.DirectionAtPoint(intersection).Normalized();
            // cpDir is flipped when needed so that it points to the side m's normal faces.
            if (m.Normal.Dot(cpDir) < 0)
            {
                cpDir = cpDir.Reverse();
            }

            // Dividing by sin θ turns the height across m into a length along cp's direction: at
            // 90° it stays DimpleHeight, and at 30° it doubles. theta is the angle between the two
            // axis directions, read as radians.
            var dimpleLength = mType.DimpleHeight / Math.Sin(theta);
            var dimplePoint = intersection + cpDir * dimpleLength;

            // The same scaling applies to cp's half width less its web punch offset. A width of
            // 90, an offset of 15 and θ = 90° put the web points 30 on either side of the dimple
            // point along m.
            var dimpleOffsetLength = (cpType.Width / 2 - cpType.WebPunchOffset) / Math.Sin(theta);
            var webOpPoint = dimplePoint + mDir * dimpleOffsetLength;
            var webOpPointReflection = dimplePoint + mDir * dimpleOffsetLength * -1;

            // compute connected member operations
            for (int i = 0; i < n; i++)
            {
                var member = members[i];

                var memberType = member.MemberType as StudMemberType;

                var webOpType = memberType.StudMachine.GetOperation("Web") as WebThreePunch;
                var mOp = new List<IOperation>();

                var webOpPointBase = member.Axis.ParameterAtPoint(webOpPoint) * member.Length;
                var webOpPointReflectionBase = member.Axis.ParameterAtPoint(webOpPointReflection) * member.Length;

                mOp.Add(new StudOperation(webOpType, webOpPointBase));
                mOp.Add(new StudOperation(webOpType, webOpPointReflectionBase));
                mOps[member] = mOp;
            }

            return mOps;
        }

        public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
        {
            return member.Structure.MemberTypes.Where(mt => IsValidConnectionTypeFor(mt)).ToList();
        }

        public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
        {
            var planarNormal = connection.GetPlanarConnectionNormal().Normalized();
            var dir = member.Axis.DirectionAtPoint(connection.IntersectionPoint);

            var cross = planarNormal.Cross(dir);
            var normal = cross.Normalized();

            var otherMember = connection.GetOtherMember(member);
            // If the other normal lies in the connection plane (about 90° from the plane normal),
            // this member must face along the plane normal; otherwise it gets the in-plane
            // perpendicular. With no other normal, all four choices are offered.
            if (otherMember.Normal != null)
            {
                var angle = otherMember.Normal.AngleWith(planarNormal, false);
                if (Math.Abs(angle - 90) < connection.PlanarityTolerance)
                {
                    return new List<Triple> { planarNormal, planarNormal.Reverse() };
                }
                else
                {
                    return new List<Triple> { normal, normal.Reverse() };
                }
            }
            else
            {
                return new List<Triple> { planarNormal, planarNormal.Reverse(), normal, normal.Reverse() };
            }
        }

        public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
        {
            if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
            {
                return false;
            }

            var m = members.ElementAt(0);
            var cp = members.ElementAt(1);
            foreach (var member in members)
            {
                if (member.Normal != null)
                {
                    var va = Connection.GetPlanarConnectionNormal(m, cp);
                    var vb1 = member.Normal;

                    var angle = va.AngleWith(vb1, false);
                    // Folding antiparallel onto parallel, so 175° becomes 5°, lets the check
                    // accept a normal that lies along the plane normal or within tolerance of
                    // perpendicular to it.
                    var anglePerpendicular = Math.Min(angle, 180 - angle);
                    if (!(anglePerpendicular < planarityTolerance) && !(Math.Abs(90 - anglePerpendicular) < planarityTolerance))
                    {
                        return false;
                    }
                }
            }

            if (AreParallel(m, cp, planarityTolerance))
            {
                return false;
            }

            // When both normals are set, they must be within tolerance of 90° apart.
            if (m.Normal != null && cp.Normal != null)
            {
                if (Math.Abs(m.Normal.AngleWith(cp.Normal, false) - 90) > planarityTolerance)
                {
                    return false;
                }
            }

            return true;
        }

        public override void Scale(double factor)
        {
        }
    }
}
