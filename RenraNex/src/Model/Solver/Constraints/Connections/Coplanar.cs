/*
 * Builds a solver constraint requiring that all members meeting at a connection lie in one common
 * plane. CreateConstraints gathers, for each member id in the connection, its normal variable for
 * the involved segment, its member-type variable and a justification variable supplied by the
 * subclass, and wraps them in a single n-ary constraint. When the solver checks that constraint,
 * BuildContext reads the assigned values in list order. Predicate then asks the subclass for each
 * member's plane and compares every plane with the first within Tolerance.
 */
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    public abstract class Coplanar<TJustification> : ComponentConstraintTemplate<Connection, IConnectionType> where TJustification : System.Enum
    {
        // Public properties to configure the constraint behaviour.
        public TJustification MatchingJustification { get; set; }
        /// <summary>
        /// Tolerance is handed to the constraint and used in each IsCoplanar comparison between
        /// planes.
        /// </summary>
        public double Tolerance { get; set; }

        internal Coplanar(TJustification matchingJustification, double tolerance)
        {
            MatchingJustification = matchingJustification;
            Tolerance = tolerance;
        }

        public override List<IConstraint> CreateConstraints(
            IContextCsp csp,
            Connection component,
            IConnectionType type)
        {
            // Normal variables are keyed by member id plus the index of the segment this
            // connection involves, so a member with several segments contributes only that
            // segment's normal.
            var normalVariables = component.MemberIds
                .Select(id => csp.NormalVariables[(id, component.GetInvolvedSegment(id).Index)])
                .ToList();

            var memberTypeVariables = component.MemberIds
                .Select(id => csp.MemberTypeVariables[(id)])
                .ToList();

            // The subclass must return justification variables in the same order as MemberIds,
            // because BuildContext pairs the three lists by index.
            var justificationVariables = GetJustificationVariables(csp, component);

            IConstraint coplanar = new CoplanarConstraint(
                this,
                normalVariables,
                memberTypeVariables,
                justificationVariables,
                Tolerance);

            return new List<IConstraint>() { coplanar };
        }

        private class CoplanarContext
        {
            public List<(Member, MemberSegment, Vector3d, IMemberType, TJustification)> MemberAssignments { get; set; } = new();

            public void Add(Member member, MemberSegment segment, Vector3d normal, IMemberType memberType, TJustification justification)
            {
                MemberAssignments.Add((member, segment, normal, memberType, justification));
            }
        }

        private class CoplanarConstraint : NaryConstraint<CoplanarContext>
        {
            private readonly Coplanar<TJustification> _owner;
            private readonly List<IVariable<(Member, MemberSegment), Vector3d>> NormalVariables;
            private readonly List<IVariable<Member, IMemberType>> MemberTypeVariables;
            private readonly List<IVariable<Member, TJustification>> JustificationVariables;
            private readonly double Tolerance;

            /// <summary>
            /// Index i walks the normal, type and justification lists together, so all three lists
            /// must have equal length.
            /// </summary>
            protected override CoplanarContext BuildContext(Assignment assignment)
            {
                var context = new CoplanarContext();

                for (int i = 0; i < NormalVariables.Count; i++)
                {
                    var normalVariable = NormalVariables[i];
                    // The member and segment come from the variable's own key; only the normal,
                    // type and justification come from the assignment.
                    var (member, segment) = normalVariable.VariableObject;
                    Vector3d normal = assignment.GetValue(normalVariable);
                    var memberType = assignment.GetValue(MemberTypeVariables[i]);
                    var justification = assignment.GetValue(JustificationVariables[i]);

                    context.Add(member, segment, normal, memberType, justification);
                }

                return context;
            }

            protected override bool Predicate(CoplanarContext context)
            {
                var planes = new List<Plane>();
                foreach (var assignment in context.MemberAssignments)
                {
                    planes.Add(_owner.GetPlane(assignment.Item1, assignment.Item2, assignment.Item3, assignment.Item4, assignment.Item5));
                }

                // Each plane is compared only with the first one; with zero or one member the loop
                // never runs and the check passes.
                foreach (var plane in planes.Skip(1))
                {
                    if (!planes.First().IsCoplanar(plane, Tolerance))
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Subclasses turn a member segment, its chosen normal, member type and justification into
        /// the plane used in the comparison.
        /// </summary>
        protected abstract Plane GetPlane(Member member, MemberSegment segment, Vector3d normal, IMemberType memberType, TJustification justification);

        protected abstract List<IVariable<Member, TJustification>> GetJustificationVariables(IContextCsp csp, Connection component);
    }
}
