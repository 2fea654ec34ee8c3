/*
 * Joins a C-section stud to an R-section stud that run side by side. CanConnect requires the base
 * checks, parallel members, normals agreeing within tolerance and, when both members are typed,
 * one C and one R. GetValidMemberTypesFor and GetValidNormalsFor steer an unset member toward the
 * complementary section and toward the other member's normal. ComputeMemberOperations places web
 * punches at WebHoleOffsets and one lip cut along the overlap of the closest parallel segments,
 * all of them on the C stud.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using static RenraNex.Operations.StudOperations;

namespace RenraNex.Connections
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(StudExtendableConnectionType), "RenraNex.Connections.StudExtendableConnectionType")]
    public class StudExtendableConnectionType : ConnectionType
    {
        public override string Name { get; set; } = "Stud Extendable Connection";
       
        /// <summary>
        /// Distances along the overlap, measured from its end nearest a C segment endpoint, where
        /// web punches go; Scale multiplies them.
        /// </summary>
        public List<double> WebHoleOffsets { get; set; }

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

        public StudExtendableConnectionType()
        {
            this.WebHoleOffsets = new List<double>() { 1, 2, 3 };
        }

        public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
        {
            Dictionary<Member, List<IOperation>> mOps = new Dictionary<Member, List<IOperation>>();

            // First throws when no member has the C section (or, on the next line, the R section),
            // so the connection must hold one of each before operations are computed.
            var cStud = connection.Members.Where(m => (m.MemberType as StudMemberType).Section == StudSection.C).First();
            var rStud = connection.Members.Where(m => (m.MemberType as StudMemberType).Section == StudSection.R).First();

            var cParallelPair = GetParallelSegments(cStud, rStud, connection.PlanarityTolerance).OrderBy(p => p.Item1.DistanceTo(p.Item2)).First();
            var cParallelSegment = cParallelPair.Item1;
            var rParallelSegment = cParallelPair.Item2;
            var sharedOverlap = Line.CreateBooleanIntersection(new List<Line> { cParallelSegment, rParallelSegment });

            var cStudType = cStud.MemberType as StudMemberType;

            List<Triple> operationPoints = new List<Triple> { sharedOverlap.Start, sharedOverlap.End };
            List<Triple> cSegmentEndPoints = new List<Triple> { cParallelSegment.Start, cParallelSegment.End };

            // The overlap end nearer any C segment endpoint becomes the start. For a C segment
            // from x=0 to x=10 with overlap ends at x=3 and x=8, x=8 is 2 away and x=3 is 3 away,
            // so the line runs from 8 to 3.
            operationPoints = operationPoints.OrderBy(p => cSegmentEndPoints.Select(cp => cp.DistanceTo(p)).Min()).ToList();
            var directionalOverlap = new Line(operationPoints[0], operationPoints[1]);

            var webOpType = cStudType.StudMachine.GetOperation("Web") as WebThreePunch;
            // Each offset divided by the overlap length gives a parameter on it, so offsets 1, 2,
            // 3 on a 10-long overlap give 0.1, 0.2, 0.3. Each resulting point is projected onto
            // the C stud axis, and that parameter times the stud length is the punch position.
            var webOps = this.WebHoleOffsets.Select(l => directionalOverlap.PointAtParameter(l / directionalOverlap.Length)).Select(p => cStud.Axis.ParameterAtPoint(p) * cStud.Length).Select(l => new StudOperation(webOpType, l));

            var lipOpType = cStudType.StudMachine.GetOperation("LipCut") as LipCutPunch;
            // A single lip cut sits 40% of the lip cut tool length into the overlap and is mapped
            // onto the stud the same way as the web holes.
            var lipOps = new List<double> { lipOpType.Length * 0.4 }.Select(l => directionalOverlap.PointAtParameter(l / directionalOverlap.Length)).Select(p => cStud.Axis.ParameterAtPoint(p) * cStud.Length).Select(l => new StudOperation(lipOpType, l));

            List<IOperation> cOps = new List<IOperation>();
            cOps.AddRange(webOps);
            cOps.AddRange(lipOps);

            mOps.Add(cStud, cOps);
            // The R stud gets an empty list so that both members are keys in the result.
            mOps.Add(rStud, new List<IOperation>());

            return mOps;
        }

        public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
        {
            var validMemberTypes = member.Structure.MemberTypes.Where(mt => IsValidConnectionTypeFor(mt)).Select(mt => mt as StudMemberType);
            var otherMember = connection.GetOtherMember(member);
            if (otherMember.MemberType != null)
            {
                var otherStudType = otherMember.MemberType as StudMemberType;
                // A C partner limits the choices to R types and an R partner limits them to C
                // types. Any other section leaves them unfiltered, as does a partner with no type.
                switch (otherStudType.Section)
                {
                    case StudSection.C: validMemberTypes = validMemberTypes.Where(mt => mt.Section == StudSection.R); break;
                    case StudSection.R: validMemberTypes = validMemberTypes.Where(mt => mt.Section == StudSection.C); break;
                }
            }
            return new List<IMemberType>(validMemberTypes);
        }

        public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
        {
            var otherMember = connection.GetOtherMember(member);
            if (otherMember.Normal != null)
            {
                return new List<Triple> { otherMember.Normal };
            }

            // Returns null, not an empty list, when the other member has no normal yet.
            return null;
        }

        public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
        {
            if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
            {
                return false;
            }
            Member member1 = members.ElementAt(0);
            Member member2 = members.ElementAt(1);

            // members parallel
            if (!AreParallel(member1, member2, planarityTolerance))
            {
                return false;
            }

            // members planar
            if (member1.Normal != null && member2.Normal != null && Math.Abs(member1.Normal.AngleWith(member2.Normal, false)) > planarityTolerance)
            {
                return false;
            }

            // member types valid
            var stud1 = member1.MemberType as StudMemberType;
            var stud2 = member2.MemberType as StudMemberType;
            // Sections are checked only when both members are typed, and only a C or R first
            // member is constrained; each must pair with the opposite section.
            if (stud1 != null && stud2 != null)
            {
                if (stud1.Section == StudSection.C && stud2.Section != StudSection.R)
                {
                    return false;
                }
                if (stud1.Section == StudSection.R && stud2.Section != StudSection.C)
                {
                    return false;
                }
            }

            return true;
        }

        public override void Scale(double factor)
        {
            // Offsets are lengths, so a factor of 10 turns 1, 2, 3 into 10, 20, 30.
            this.WebHoleOffsets = this.WebHoleOffsets.Select(o => o * factor).ToList();
        }
    }
}
