// Backtracking CSP solver. Variables are picked by the selection strategy (default: the first
// unassigned one in problem order) and their domain values are tried in order. After each
// assignment, the active constraints whose variables are all assigned must hold; constraints that
// do not name their variables are checked once the assignment is complete.
using System.Threading;

namespace STUDIO.Core.Algorithms.Csp
{
    public class CSPSolver
    {
        private readonly IVariableSelectionStrategy _strategy;

        public CSPSolver() : this(null)
        {
        }

        public CSPSolver(IVariableSelectionStrategy strategy)
        {
            _strategy = strategy;
        }

        // Raised after every assignment or unassignment the search makes.
        public event Action<IProblem, Assignment> StepTaken;

        // Returns a complete consistent assignment, or null when there is none (or the token is
        // cancelled first).
        public Assignment Solve(IProblem problem, CancellationToken cancellationToken = default)
        {
            var variables = problem.Variables;
            var constraints = problem.Constraints.ToList();

            // Constraints seed domains first; variables then adjust and order them.
            foreach (var constraint in constraints)
                constraint.Initialize(problem);
            foreach (var variable in variables)
                variable.Initialize(problem);

            var byVariable = new Dictionary<IVariable, List<IConstraint>>();
            var unnamed = new List<IConstraint>();
            foreach (var constraint in constraints)
            {
                var involved = constraint.Variables;
                if (involved == null || involved.Count == 0)
                {
                    unnamed.Add(constraint);
                    continue;
                }
                foreach (var variable in involved.Distinct())
                {
                    if (!byVariable.TryGetValue(variable, out var list))
                        byVariable[variable] = list = new List<IConstraint>();
                    list.Add(constraint);
                }
            }

            int total = variables.Distinct().Count();
            var assignment = new Assignment();
            var stack = new List<Frame>();
            bool descend = true;

            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                    return null;

                if (descend)
                {
                    if (assignment.Count == total)
                        return assignment;
                    var next = _strategy?.SelectUnassignedVariable(problem, assignment);
                    if (next == null || assignment.IsAssigned(next))
                        next = variables.First(v => !assignment.IsAssigned(v));
                    stack.Add(new Frame(next));
                    descend = false;
                }

                if (stack.Count == 0)
                    return null;

                var top = stack[stack.Count - 1];
                if (top.Next >= top.Values.Count)
                {
                    assignment.Unassign(top.Variable);
                    stack.RemoveAt(stack.Count - 1);
                    StepTaken?.Invoke(problem, new Assignment(assignment));
                    if (stack.Count == 0)
                        return null;
                    continue;
                }

                assignment.Set(top.Variable, top.Values[top.Next]);
                top.Next++;
                StepTaken?.Invoke(problem, new Assignment(assignment));

                if (IsConsistent(top.Variable, assignment, byVariable, unnamed, total))
                    descend = true;
            }
        }

        private static bool IsConsistent(IVariable changed, Assignment assignment,
            Dictionary<IVariable, List<IConstraint>> byVariable, List<IConstraint> unnamed, int variableCount)
        {
            if (byVariable.TryGetValue(changed, out var list))
            {
                foreach (var constraint in list)
                {
                    if (!constraint.Variables.All(assignment.IsAssigned))
                        continue;
                    if (constraint.IsActive(assignment) && !constraint.IsSatisfied(assignment))
                        return false;
                }
            }

            if (assignment.Count == variableCount)
            {
                foreach (var constraint in unnamed)
                {
                    if (constraint.IsActive(assignment) && !constraint.IsSatisfied(assignment))
                        return false;
                }
            }

            return true;
        }

        private class Frame
        {
            public Frame(IVariable variable)
            {
                Variable = variable;
                Values = variable.Domain;
            }

            public IVariable Variable { get; }
            public System.Collections.IList Values { get; }
            public int Next { get; set; }
        }
    }
}
