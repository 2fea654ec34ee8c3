/*
 * Template for members whose axis has several segments. For each pair of consecutive segments, it
 * requires both segments' normals to stand in the chosen relation to the pair's cross-product
 * direction. It also adds an AdjacentSegmentNormalsConstraint linking the two normals. Scale
 * multiplies the tolerance.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Model.Solver.Constraints.Members
{
    [Serializable]
    public class MemberNormalRelation : ComponentConstraintTemplate<Member, IMemberType>
    {
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public NormalRelation NormalRelation { get; }
        public double Tolerance { get; set; }

        public MemberNormalRelation(NormalRelation normalRelation, double tolerance)
        {
            NormalRelation = normalRelation;
            Tolerance = tolerance;
        }

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Member member, IMemberType type)
        {
            // only relevant for member with >= 2 segments
            if (member.Axis.Segments.Count < 2)
                return new List<IConstraint>();

            var constraints = new List<IConstraint>();

            // A member with n segments yields 3(n-1) constraints. For example, three segments give
            // pairs (0,1) and (1,2) and six constraints, and segment 1 receives a NormalConstraint
            // from each pair.
            for (int i = 0; i < member.Axis.Segments.Count - 1; i++)
            {
                var segmentA = member.Axis.Segments[i];
                var segmentB = member.Axis.Segments[i + 1];

                var cross = segmentA.Direction.Cross(segmentB.Direction).Normalized();

                var normalVariableA = csp.NormalVariables[(member.Id, i)];
                var normalConstraintA = new NormalConstraint(normalVariableA, cross, NormalRelation, Tolerance);
                constraints.Add(normalConstraintA);

                var normalVariableB = csp.NormalVariables[(member.Id, i + 1)];
                var normalConstraintB = new NormalConstraint(normalVariableB, cross, NormalRelation, Tolerance);
                constraints.Add(normalConstraintB);

                // The arguments are passed B then A, so the joint normal is B×A, opposite to
                // cross. The predicate's difference and dot product are symmetric, so the result
                // is the same either way.
                var adjacentSegmentConstraint = new AdjacentSegmentNormalsConstraint(normalVariableB, normalVariableA, Tolerance);
                constraints.Add(adjacentSegmentConstraint);
            }

            return constraints;
        }

        public override void Scale(double factor)
        {
            Tolerance *= factor;
        }
    }
}
