/*
 * Binary constraint linking the chosen normals of two consecutive segments of a member. Their
 * components along the joint normal, the normalized cross product of the two segment directions,
 * must differ by less than the tolerance. The normals must also have a positive dot product.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;

namespace RenraNex.Model.Solver.Constraints.Members
{
    public class AdjacentSegmentNormalsConstraint : BinaryConstraint<
            (Member member, MemberSegment segment), Vector3d,
            (Member member, MemberSegment segment), Vector3d
        >
    {

        private readonly Vector3d _jointNormal;
        private readonly double _tolerance;

        public AdjacentSegmentNormalsConstraint(
            IVariable<(Member member, MemberSegment segment), Vector3d> var1, 
            IVariable<(Member member, MemberSegment segment), Vector3d> var2,
            double tolerance) : base(var1, var2)
        {
            // Computed once from the segments' directions; for example, directions (1,0,0) and
            // (0,1,0) give a joint normal of (0,0,1).
            _jointNormal = var1.VariableObject.Item2.Direction.Cross(var2.VariableObject.Item2.Direction).Normalized();
            _tolerance = tolerance;
        }

        protected override bool Predicate(Vector3d value1, Vector3d value2)
        {
            return Math.Abs(value1.Dot(_jointNormal) - value2.Dot(_jointNormal)) < _tolerance
                && value1.Dot(value2) > 0; // also require that the normals point in the same direction to prevent parallel but opposite cases
        }
    }
}
