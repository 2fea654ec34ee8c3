/*
 * Unary constraint on a segment normal variable that accepts a vector by the cosine of its angle
 * to a fixed direction: perpendicular, parallel, antiparallel, or a union of these. Tolerance is
 * measured on the cosine, not on an angle. Before the search, Initialize adds the ideal normals
 * for the relation to the variable's domain and drops near-duplicates, so candidates shaped for
 * the relation are available. Predicate then tests each candidate.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Utility.Comparers;
using RenraNex.Members;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Model.Solver.Constraints
{
    public class NormalConstraint : UnaryConstraint<(Member member, MemberSegment segment), Vector3d>
    {
        public Vector3d Direction { get; set; }
        public double Tolerance { get; set; }
        public NormalRelation NormalRelation { get; set; }

        public NormalConstraint(
            IVariable<(Member member, MemberSegment segment), Vector3d> variable,
            Vector3d direction,
            NormalRelation normalRelation,
            double tolerance)
            : base(variable)
        {
            // Direction is stored normalized, so the dot product in Predicate is a cosine once the
            // candidate is normalized too.
            this.Direction = direction.Normalized();
            this.NormalRelation = normalRelation;
            this.Tolerance = tolerance;
        }

        public override void Initialize(IProblem problem)
        {
            // Existing domain values come first; Distinct keeps the first-seen element of each
            // group it treats as equal, so a value already in the domain is kept over a near-equal
            // generated one.
            var domain = new List<Vector3d>(Variable.Domain);
            domain.AddRange(GetValidNormals());
            domain = domain
                .Distinct(new VectorNdTolerantEqualityComparer(RenraNexProject.ActiveProject.DistanceTolerance))
                .Cast<Vector3d>().ToList();
            Variable.Domain = domain;

            base.Initialize(problem);
        }

        protected override bool Predicate(Vector3d vector)
        {
            // Example: with Direction (0,0,1) and Tolerance 0.05, candidate (0,0.1,1) normalizes
            // to a cosine of about 0.995. It passes Parallel and fails Perpendicular and
            // Antiparallel.
            var cosine = vector.Normalized().Dot(Direction);
            bool isValid = false; ;
            switch (NormalRelation)
            {
                case NormalRelation.Perpendicular:
                    isValid = Math.Abs(cosine - 0) <= Tolerance;
                    break;
                case NormalRelation.Parallel:
                    isValid = Math.Abs(cosine - 1) <= Tolerance;
                    break;
                case NormalRelation.Antiparallel:
                    isValid = Math.Abs(cosine - (-1)) <= Tolerance;
                    break;
                case NormalRelation.ParallelOrAntiparallel:
                    isValid = Math.Abs(Math.Abs(cosine) - 1) <= Tolerance;
                    break;
                case NormalRelation.ParallelAntiparallelOrPerpendicular:
                    // Accepts cosines near ±1 or near 0, the union of the ParallelOrAntiparallel
                    // and Perpendicular cases.
                    isValid = Math.Abs(Math.Abs(cosine) - 1) <= Tolerance || Math.Abs(cosine - 0) <= Tolerance;
                    break;
                default:
                    throw new NotImplementedException();
            }
            return isValid;
        }

        public List<Vector3d> GetValidNormals()
        {
            switch (NormalRelation)
            {
                case NormalRelation.Perpendicular:
                    return GetPerpendicularCase();
                case NormalRelation.Parallel:
                    return new List<Vector3d> { Direction.Duplicate() };
                case NormalRelation.Antiparallel:
                    return new List<Vector3d> { Direction.Reverse() };
                case NormalRelation.ParallelOrAntiparallel:
                    return new List<Vector3d> { Direction.Duplicate(), Direction.Reverse() };
                case NormalRelation.ParallelAntiparallelOrPerpendicular:
                    var p1 = Direction.Duplicate();
                    var p2 = Direction.Reverse();
                    var perpendicularCase = GetPerpendicularCase();
                    var normals = new List<Vector3d>(2 + perpendicularCase.Count)
                    {
                        p1, p2
                    };
                    normals.AddRange(perpendicularCase);
                    return normals;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Perpendicular candidates are the two directions at right angles to both Direction and
        /// the segment. The result is not normalized: its length is the sine of the angle between
        /// Direction and the segment, which Predicate removes by normalizing.
        /// </summary>
        private List<Vector3d> GetPerpendicularCase()
        {
            var segmentDirection = Variable.VariableObject.Item2.Direction.Normalized();
            var perpendicularVector = Direction.Cross(segmentDirection);
            var v1 = perpendicularVector;
            var v2 = perpendicularVector.Reverse();
            return new List<Vector3d> { v1, v2 };
        }
    }
}
