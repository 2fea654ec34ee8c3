/*
 * Turns a component context into a constraint problem, solves it and writes the chosen values back
 * onto the components. Solve drives the whole path: CreateCsp builds the variables for each
 * segment normal, member type, X and Y justification and connection type, then wraps each
 * candidate type's base constraints. GetSolution first tests the components' current values and
 * runs CSPSolver only when that test does not succeed. AssignValues copies the solution onto
 * members, segments and connections, and RegenerateComponents then rebuilds their details in a
 * fixed order. The dictionaries filled by GenerateVariables are the shared state that
 * CreateCurrentAssignment and AssignValues both read.
 */
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model.Solver.Constraints;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.State;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Model.Solver
{
    public class ContextSolver
    {
        /// <summary>
        /// Returns null when the solver finds no assignment. A non-null recorder skips the shortcut
        /// below, so recording always observes a full solver run.
        /// </summary>
        public static Assignment GetSolution(IComponentContext context, IContextCsp problem, ref SolverStateRecorder stateRecorder)
        {
            Assignment solution = null;

            // Without a state recorder, keep the current assignment if it already
            // satisfies every active constraint.
            if (stateRecorder == null)
            {
                // Building the current assignment can throw, for example on a missing dictionary
                // key or First() on an empty type list. Any such exception is swallowed so the
                // solver runs instead.
                try
                {
                    if (IsCurrentAssignmentValid(context, problem, out Assignment existingAssignment))
                        solution = existingAssignment;
                }
                catch
                {
                    // Fall back to the solver below.
                }
            }

            if (solution == null)
            {
                CSPSolver solver = new CSPSolver(new Context_VariableSelectionStrategy());
                stateRecorder?.Subscribe(solver);
                // The token cancels the solve after 10000 seconds; the solver receives it as a
                // cancellation token.
                using var timeoutSource = new CancellationTokenSource(TimeSpan.FromSeconds(10000));
                solution = solver.Solve(problem, timeoutSource.Token);
                stateRecorder?.Unsubscribe(solver);
            }

            return solution;
        }

        /// <summary>
        /// Assigns each variable the component's present value, then reports success only if every
        /// constraint that is active under that assignment is also satisfied. The assignment is
        /// returned through the out parameter only on success.
        /// </summary>
        public static bool IsCurrentAssignmentValid(
            IComponentContext context,
            IContextCsp problem,
            out Assignment validAssignment
        )
        {
            validAssignment = null;

            Assignment initialAssignment = CreateCurrentAssignment(context, problem);

            foreach (var constraint in problem
                         .Constraints
                         .Where(c => c.IsActive(initialAssignment))
                         .Where(c => !c.IsSatisfied(initialAssignment))
                    )
                constraint.IsSatisfied(initialAssignment);

            // Constraints that are not active do not count, so a state with no active constraints
            // is valid.
            if (problem
                .Constraints
                .Where(c => c.IsActive(initialAssignment))
                .All(c => c.IsSatisfied(initialAssignment)))
            {
                validAssignment = initialAssignment;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Components are changed only when a solution exists. Regeneration runs after the values
        /// are written, so details are rebuilt from the new types, justifications and normals.
        /// </summary>
        public static bool Solve(IComponentContext context, ref SolverStateRecorder stateRecorder, bool regenerate = true)
        {
            IContextCsp problem = CreateCsp(context);
            Assignment solution = GetSolution(context, problem, ref stateRecorder);
            if (solution == null)
                return false;
            AssignValues(problem, context, solution);

            if (regenerate)
                RegenerateComponents(context);
            return true;
        }

        /// <summary>
        /// Each phase finishes across all components before the next starts. Every member is reset
        /// before any details regenerate, and finalizing starts only after every connection and
        /// member has regenerated. A component whose type is null is skipped in each phase.
        /// </summary>
        public static void RegenerateComponents(IComponentContext context)
        {
            foreach (Member member in context.Members)
                member.Reset();

            foreach (Connection connection in context.Connections)
                connection.ConnectionType?.RegenerateDetails(connection);

            foreach (Member member in context.Members)
                member.MemberType?.RegenerateDetails(member);

            foreach (Connection connection in context.Connections)
                connection.ConnectionType?.FinalizeDetails(connection);

            foreach (Member member in context.Members)
                member.MemberType?.FinalizeDetails(member);
        }

        public static bool Solve(IComponentContext context)
        {
            SolverStateRecorder stateRecorder = null;
            return Solve(context, ref stateRecorder, true);
        }

        /// <summary>
        /// Constraints are generated after the variables because they read the variable
        /// dictionaries and each variable's domain.
        /// </summary>
        public static IContextCsp CreateCsp(IComponentContext context)
        {
            var problem = new ContextCsp();

            GenerateVariables(context, ref problem);
            GenerateConstraints(context, ref problem);

            return problem;
        }

        /// <summary>
        /// Relies on GenerateVariables having created a variable for every member, segment and
        /// connection of the same context; a missing key throws KeyNotFoundException.
        /// </summary>
        public static Assignment CreateCurrentAssignment(
            IComponentContext context,
            IContextCsp problem
        )
        {
            Assignment assignment = new Assignment();

            /* Create preset for Member components */
            foreach (Member member in context.Members)
            {
                for (int index = 0; index < member.Axis.Segments.Count; index++)
                {
                    MemberSegment segment = member.Axis.Segments[index];
                    // The loop index is used as the key here, whereas GenerateVariables keys by
                    // segment.Index, so the two agree only when each segment's Index equals its
                    // position in Segments.
                    assignment.Assign(problem.NormalVariables[(member.Id, index)], segment.Normal);
                }

                // A member without a type is given the first listed member type; an empty
                // MemberTypes list makes First() throw.
                assignment.Assign(problem.MemberTypeVariables[member.Id],
                    member.MemberType ?? context.MemberTypes.First());

                assignment.Assign(problem.XJustificationVariables[member.Id], member.XJustification);

                assignment.Assign(problem.YJustificationVariables[member.Id], member.YJustification);
            }

            /* Create preset for Connection components */
            foreach (Connection connection in context.Connections)
                assignment.Assign(problem.ConnectionTypeVariables[connection.Id],
                    connection.ConnectionType ?? context.ConnectionTypes.First());

            return assignment;
        }

        /// <summary>
        /// Each member gets one normal variable per segment plus type, X and Y justification
        /// variables; for example, a member with 3 segments adds 6 variables.
        /// </summary>
        private static void GenerateVariables(IComponentContext context, ref ContextCsp problem)
        {
            /* Generate CSP Variables for Member */
            foreach (Member member in context.Members)
            {
                foreach (MemberSegment segment in member.Axis.Segments)
                {
                    problem.AddNormalVariable(member.Id, segment.Index, CreateNormalVariable(member, segment, context));
                }

                problem.AddMemberTypeVariable(member.Id, CreateMemberTypeVariable(member, context));

                problem.AddXJustificationeVariable(member.Id, CreateXJustificationVariable(member, context));

                problem.AddYJustificationeVariable(member.Id, CreateYJustificationVariable(member, context));
            }

            /* Generate CSP Variables for Connection */
            foreach (Connection connection in context.Connections)
            {
                problem.AddConnectionTypeVariable(connection.Id,
                    CreateConnectionTypeVariable(connection, context));
            }
        }

        /// <summary>
        /// Builds constraints for every candidate type in every type variable's domain, not only
        /// the currently chosen type. For example, a member type variable with 3 candidate types,
        /// each yielding 2 base constraints, adds 6 wrapped constraints.
        /// </summary>
        private static void GenerateConstraints(IComponentContext context, ref ContextCsp problem)
        {
            /* Generate Constraints For Member */
            foreach (IVariable<Member, IMemberType> variable in problem.MemberTypeVariables.Values)
            foreach (IMemberType memberType in variable.Domain)
                problem.AddConstraints(CreateComponentTypeConstraints(problem, memberType, variable));

            /* Generate Constraints For Connection */
            foreach (IVariable<Connection, IConnectionType> variable in problem.ConnectionTypeVariables.Values)
            foreach (IConnectionType connectionType in variable.Domain)
                problem.AddConstraints(CreateComponentTypeConstraints(problem, connectionType, variable));
        }

        /// <summary>
        /// Every variable must have a value in the assignment. Types are written back as ids
        /// through MemberTypeId and ConnectionTypeId, while normals and justifications are written
        /// as values.
        /// </summary>
        private static void AssignValues(IContextCsp problem, IComponentContext context, Assignment assignment)
        {
            /* Assign Member Values */
            foreach (Member member in context.Members)
            {
                foreach (MemberSegment segment in member.Axis.Segments)
                {
                    IVariable<(Member, MemberSegment), Vector3d> normalVariable =
                        problem.NormalVariables[(member.Id, segment.Index)];
                    Vector3d normal = assignment.GetValue(
                        normalVariable
                    );
                    segment.Normal = normal;
                }

                IVariable<Member, IMemberType> memberTypeVariable =
                    problem.MemberTypeVariables[member.Id];
                IMemberType memberType = assignment.GetValue(
                    memberTypeVariable
                );
                member.MemberTypeId = memberType.Id;

                IVariable<Member, XJustification> XJustificationVariable =
                    problem.XJustificationVariables[member.Id];
                XJustification XJustification = assignment.GetValue(
                    XJustificationVariable
                );
                member.XJustification = XJustification;

                IVariable<Member, YJustification> YJustificationVariable =
                    problem.YJustificationVariables[member.Id];
                YJustification YJustification = assignment.GetValue(
                    YJustificationVariable
                );
                member.YJustification = YJustification;
            }

            /* Assign Connection Values */
            foreach (Connection connection in context.Connections)
            {
                IVariable<Connection, IConnectionType> connectionTypeVariable =
                    problem.ConnectionTypeVariables[connection.Id];
                IConnectionType connectionType = assignment.GetValue(
                    connectionTypeVariable
                );
                connection.ConnectionTypeId = connectionType.Id;
            }
        }

        /// <summary>
        /// Asks the candidate type for its base constraints on the variable's component, then wraps
        /// each one in a ComponentTypeConstraint that carries the variable and that candidate type.
        /// </summary>
        public static IEnumerable<IConstraint> CreateComponentTypeConstraints<TComponent, TComponentType>(
            IContextCsp problem, TComponentType componentType,
            IVariable<TComponent, TComponentType> variable)
            where TComponent : IComponent
            where TComponentType : IComponentType<TComponent, TComponentType>
        {
            List<IConstraint> constraints = new List<IConstraint>();

            foreach (IConstraint constraint in componentType.CreateBaseConstraints(problem,
                         variable.VariableObject))
            {
                ComponentTypeConstraint<TComponent, TComponentType> typeConstraint =
                    new ComponentTypeConstraint<TComponent, TComponentType>(constraint, variable,
                        componentType);
                constraints.Add(typeConstraint);
            }

            return constraints;
        }

        public static IVariable<(Member, MemberSegment), Vector3d> CreateNormalVariable(Member member,
            MemberSegment segment, IComponentContext context)
        {
            // The variable is keyed by the member and segment pair and built with the segment's
            // current normal and an empty array.
            return new NormalVariable((member, segment), segment.Normal, Array.Empty<Vector3d>());
        }

        /// <summary>
        /// The member's current type goes first and the context's types follow, and Distinct drops
        /// the repeat. For example, current type B with context types A, B and C gives the domain
        /// B, A, C.
        /// </summary>
        public static IVariable<Member, IMemberType> CreateMemberTypeVariable(Member member, IComponentContext context)
        {
            List<IMemberType> memberTypes = new List<IMemberType>();
            if (member.MemberType != null)
                memberTypes.Add(member.MemberType);

            memberTypes.AddRange(context.MemberTypes);
            return new Variable<Member, IMemberType>(member, memberTypes.Distinct());
        }

        public static IVariable<Member, XJustification> CreateXJustificationVariable(Member member,
            IComponentContext context)
        {
            // The current value is placed first, then every value of the enum is appended;
            // Distinct leaves each value once, with the current one still at the front.
            List<XJustification> XJustificationValues = new List<XJustification>(1)
                { member.XJustification };

            XJustificationValues.AddRange(Enum.GetValues(typeof(XJustification)).Cast<XJustification>());

            return new Variable<Member, XJustification>(member, XJustificationValues.Distinct());
        }

        public static IVariable<Member, YJustification> CreateYJustificationVariable(Member member,
            IComponentContext context)
        {
            List<YJustification> YJustificationValues = new List<YJustification>(1)
                { member.YJustification };

            // Same as the X case: the current value first, then all YJustification values without
            // repeats.
            YJustificationValues.AddRange(Enum.GetValues(typeof(YJustification)).Cast<YJustification>());

            return new Variable<Member, YJustification>(member, YJustificationValues.Distinct());
        }

        public static IVariable<Connection, IConnectionType> CreateConnectionTypeVariable(Connection connection,
            IComponentContext context)
        {
            // As with member types, the connection's current type heads the domain, followed by
            // the context's types without duplicates.
            List<IConnectionType> connectionTypes = new List<IConnectionType>();
            if (connection.ConnectionType != null)
                connectionTypes.Add(connection.ConnectionType);

            connectionTypes.AddRange(context.ConnectionTypes);
            return new Variable<Connection, IConnectionType>(connection, connectionTypes.Distinct());
        }
    }
}
