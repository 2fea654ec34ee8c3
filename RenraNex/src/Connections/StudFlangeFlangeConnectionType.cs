/*
 * Joins two studs that cross at an angle with their flanges against each other.
 * GetValidIntersectionDistances lists every sum of two half-widths among the stud types.
 * GetValidNormalsFor offers normals that lie in the connection plane square to the member, and
 * CanConnect accepts members whose set normals lie in that plane. ComputeMemberOperations gives
 * each of the first two members one dimple at a point offset from the intersection by both
 * members' dimple heights.
 */
using STUDIO.Core.Geometry;

using RenraNex.Members;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Connections
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(StudFlangeFlangeConnectionType), "RenraNex.Connections.StudFlangeFlangeConnectionType")]
    public class StudFlangeFlangeConnectionType : ConnectionType
    {
        public override string Name { get; set; } = "Stud Flange to Flange Connection";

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

        public StudFlangeFlangeConnectionType()
        {

        }

        public override HashSet<double> GetValidIntersectionDistances(IEnumerable<IMemberType> memberTypes)
        {
            HashSet<double> validDistances = new HashSet<double>();
            var studMemberTypes = memberTypes.Where(m => m is StudMemberType).ToList();

            // All ordered pairs are summed, including a type paired with itself. Widths 90 and 150
            // give 90, 120 and 150, and the set keeps a single 120.
            for (int i = 0; i < studMemberTypes.Count; i++)
            {
                for (int j = 0; j < studMemberTypes.Count; j++)
                {
                    var width1 = studMemberTypes[i].Width / 2;
                    var width2 = studMemberTypes[j].Width / 2;

                    validDistances.Add(width1 + width2);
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
            // theta feeds Math.Sin and Math.Tan, which read it as radians. Parallel normals make
            // sin θ zero, so the lengths below become infinite or NaN.
            var theta = members[0].Normal.AngleWith(members[1].Normal, true);

            // compute connected member operations
            for (int i = 0; i < n; i++)
            {
                var mOp = new List<IOperation>();
                var member = members[i];
                // Modulo 2 makes each member's partner the other member.
                var cp = members[(i + 1) % n];

                var memberType = member.MemberType as StudMemberType;
                var cpType = cp.MemberType as StudMemberType;

                var dimpleOpType = memberType.StudMachine.GetOperation("Dimple") as StudOperations.DimplePunch;

                var mh = memberType.DimpleHeight;
                var cph = cpType.DimpleHeight;

                // With unit normals, a = (mh − cph·cosθ)/sin²θ along this member's normal and b =
                // (cph − mh·cosθ)/sin²θ along the partner's give a point whose projection on this
                // normal is mh and on the partner's normal is cph. At θ = 90° this reduces to a =
                // mh and b = cph.
                var dimpleLengthMember = mh / Math.Sin(theta) - cph / Math.Tan(theta);
                var dimpleLengthCP = cph / Math.Sin(theta) - mh / Math.Tan(theta);
                dimpleLengthMember /= Math.Sin(theta);
                dimpleLengthCP /= Math.Sin(theta);

                var vec1 = member.Normal * dimpleLengthMember;
                var vec2 = cp.Normal * dimpleLengthCP;
                var dimplePoint = intersection + (vec1 + vec2);

                // The dimple point is projected onto this member's axis, and the parameter times
                // the axis length is its offset.
                var dimpleOffset = member.Axis.ParameterAtPoint(dimplePoint) * member.Axis.Length;
                mOp.Add(new StudOperation(dimpleOpType, dimpleOffset));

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
            var planarNormal = connection.GetPlanarConnectionNormal();
            var dir = member.Axis.DirectionAtPoint(connection.IntersectionPoint);

            // The cross product of the plane normal and the member direction lies in the plane,
            // square to the member; both orientations are offered.
            var cross = planarNormal.Cross(dir);
            var normal = cross.Normalized();
            return new List<Triple> { normal, normal.Reverse() };
        }

        public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
        {
            if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
            {
                return false;
            }

            foreach (var member in members)
            {
                if (member.Normal != null)
                {

                    // Each set normal must be within planarityTolerance of 90 to the connection
                    // plane normal, meaning it lies in that plane; unset normals are skipped.
                    var va = Connection.GetPlanarConnectionNormal(members.ElementAt(0), members.ElementAt(1));
                    var vb1 = member.Normal;

                    var angle = va.AngleWith(vb1, false);
                    if (Math.Abs(90 - angle) > planarityTolerance)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public override void Scale(double factor)
        {

        }
    }
}
