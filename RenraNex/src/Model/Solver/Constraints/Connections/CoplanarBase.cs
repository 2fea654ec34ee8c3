/*
 * Requires the planes of all members meeting at a connection to coincide within a tolerance. A
 * subclass of CoplanarBase supplies two things: how a plane follows from a member, a position
 * along it, a normal, a member type and a justification value, and which justification variables
 * apply. CreateConstraints gathers the normal, member-type and justification variables in
 * member-id order and wraps them in one n-ary CoplanarConstraint. That constraint's BuildContext
 * reads the assigned values into a CoplanarContext. Its Predicate then turns each entry into a
 * plane through the owner and compares each plane with the first.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    public abstract class CoplanarBase<TJustification> : 
        ComponentConstraintTemplate<Connection, IConnectionType> 
        where TJustification : Enum
    {
        /// <summary>
        /// Called by CoplanarConstraint.Predicate once per member, with that member's connection
        /// parameter, so it defines what a member's plane is for a given subclass.
        /// </summary>
        internal abstract Plane GetPlane(
            Member member, 
            double parameter, 
            Vector3d normal, 
            IMemberType memberType, 
            TJustification justification);

        /// <summary>
        /// Must return one variable per member in the same order as component.MemberIds, because
        /// the constraint pairs its three lists by index.
        /// </summary>
        protected abstract List<IVariable<Member, TJustification>> GetJustificationVariables(
            IContextCsp csp,
            Connection component);

        public TJustification MatchingJustification { get; set; }
        public double Tolerance { get; set; }

        internal CoplanarBase(TJustification matchingJustification, double tolerance)
        {
            MatchingJustification = matchingJustification;
            Tolerance = tolerance;
        }

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            // Both lists follow MemberIds order, so index i in each list refers to the same
            // member.
            var normalVariables = component.MemberIds.Select(id => csp.NormalVariables[(id, component.GetInvolvedSegment(id).Index)]).ToList();
            var memberTypeVariables = component.MemberIds.Select(id => csp.MemberTypeVariables[id]).ToList();
            var justificationVariables = GetJustificationVariables(csp, component);

            // Tolerance is copied when the constraint is built, so later changes to the template's
            // Tolerance do not reach constraints already created.
            var constraint = new CoplanarConstraint<TJustification>(this, component, normalVariables, memberTypeVariables, justificationVariables, Tolerance);

            return new List<IConstraint> { constraint };
        }
    }

    /// <summary>
    /// Holds one tuple per member, in the order BuildContext added them.
    /// </summary>
    internal class CoplanarContext<TJustification>
        where TJustification : Enum
    {
        public List<(Member member, Vector3d normal, IMemberType memberType, TJustification justification)> MemberAssignments { get; set; } 
            = new List<(Member member, Vector3d normal, IMemberType memberType, TJustification justification)>();
        
        public void Add(Member member, Vector3d normal, IMemberType memberType, TJustification justification)
        {
            MemberAssignments.Add((member, normal, memberType, justification));
        }
    }

    // should never be serialized. the type parameter <TJustification> distincts the cases and allows us to
    // serialize the other type.
    internal class CoplanarConstraint<TJustification> : NaryConstraint<CoplanarContext<TJustification>>
        where TJustification : Enum
    {

        CoplanarBase<TJustification> _owner;
        Connection _connection;

        // ORDERED BY THE Connections ID LIST -- CRITICAL
        List<IVariable<(Member member, MemberSegment segment), Vector3d>> NormalVariables;
        List<IVariable<Member, IMemberType>> MemberTypeVariables;
        List<IVariable<Member, TJustification>> JustificationVariables;

        double Tolerance;

        public CoplanarConstraint(CoplanarBase<TJustification> owner, Connection connection,
            List<IVariable<(Member member, MemberSegment segment), Vector3d>> normalVariables,
            List<IVariable<Member, IMemberType>> memberTypeVariables,
            List<IVariable<Member, TJustification>> justificationVariables, double tolerance)
        {
            _owner = owner; _connection = connection; NormalVariables = normalVariables;
            MemberTypeVariables = memberTypeVariables; JustificationVariables = justificationVariables; Tolerance = tolerance;
        }

        /// <summary>
        /// Precondition: the three variable lists have equal length and matching order; index i
        /// walks all three together.
        /// </summary>
        protected override CoplanarContext<TJustification> BuildContext(Assignment assignment)
        {
            CoplanarContext<TJustification> context = new CoplanarContext<TJustification>();

            for (int i = 0; i < NormalVariables.Count; i++)
            {
                var normalVariable = NormalVariables[i];
                // The member is taken from the normal variable's own object, so the other two
                // lists only need to line up with it by index.
                var member = normalVariable.VariableObject.member;
                var normal = assignment.GetValue(normalVariable);
                var memberType = assignment.GetValue(MemberTypeVariables[i]);
                var justification = assignment.GetValue(JustificationVariables[i]);
                context.Add(member, normal, memberType, justification);
            }

            return context;
        }

        public override bool Predicate(CoplanarContext<TJustification> context)
        {
            var planes = new List<Plane>();
            foreach(var assignment in context.MemberAssignments)
            {
                planes.Add(_owner.GetPlane(assignment.member, _connection.GetConnectionParameter(assignment.member.Id), assignment.normal, assignment.memberType, assignment.justification));
            }

            // Each plane is compared only with the first one. With planes A, B and C, the checks
            // are A with B and A with C; B and C are never compared directly. With zero or one
            // member the loop is empty and the predicate passes.
            foreach(var plane in planes.Skip(1))
            {
                if (!planes.First().IsCoplanar(plane, Tolerance))
                {
                    return false;
                }
            }

            return true;
        }
    }

}
