// Backtracking CSP solver. Variables are picked by the selection strategy (default: the first
// unassigned one in problem order) and their domain values are tried in order. After each
// assignment, the active constraints whose variables are all assigned must hold, and every
// unassigned variable sharing a named constraint with the one assigned must keep a value that fits.
// Constraints that do not name their variables are judged on partial assignments as well: the
// solver notes which variables one looks at and judges it again only when one of those changes.
// One that reads an unassigned value (GetValue throws) waits for it; one that fails prunes the
// branch. A variable whose values all fail sends the search back to the latest variable that those
// failures, or the failures below it, looked at: the variables assigned between cannot mend them.
// Every constraint is judged on the complete assignment, so the search gives the same first
// solution as checking those constraints only at the end, without trying every combination.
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

            var search = new Search(constraints, variables.Distinct().Count());
            var assignment = new Assignment();
            var stack = new List<Frame>();
            bool descend = true;

            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                    return null;

                if (descend)
                {
                    if (assignment.Count == search.VariableCount)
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
                    // Back to the latest variable its failures looked at, which takes those on.
                    top.Conflicts.Remove(top.Variable);
                    do
                    {
                        assignment.Unassign(stack[stack.Count - 1].Variable);
                        stack.RemoveAt(stack.Count - 1);
                        StepTaken?.Invoke(problem, new Assignment(assignment));
                    } while (stack.Count > 0 && !top.Conflicts.Contains(stack[stack.Count - 1].Variable));
                    if (stack.Count == 0)
                        return null;
                    stack[stack.Count - 1].Conflicts.UnionWith(top.Conflicts);
                    continue;
                }

                assignment.Set(top.Variable, top.Values[top.Next]);
                top.Next++;
                StepTaken?.Invoke(problem, new Assignment(assignment));

                if (search.IsConsistent(top.Variable, assignment, top.Conflicts))
                    descend = true;
            }
        }

        // The constraints indexed for the consistency checks of one search.
        private class Search
        {
            private readonly Dictionary<IVariable, List<IConstraint>> _named = new Dictionary<IVariable, List<IConstraint>>();
            private readonly List<Unnamed> _unnamed = new List<Unnamed>();
            // Unnamed constraints by a variable they looked at when last judged.
            private readonly Dictionary<IVariable, HashSet<Unnamed>> _watchers = new Dictionary<IVariable, HashSet<Unnamed>>();
            private readonly List<Unnamed> _unjudged = new List<Unnamed>();

            public Search(List<IConstraint> constraints, int variableCount)
            {
                VariableCount = variableCount;
                foreach (var constraint in constraints)
                {
                    var involved = constraint.Variables;
                    if (involved == null || involved.Count == 0)
                    {
                        var unnamed = new Unnamed(constraint);
                        _unnamed.Add(unnamed);
                        _unjudged.Add(unnamed);
                        continue;
                    }
                    foreach (var variable in involved.Distinct())
                    {
                        if (!_named.TryGetValue(variable, out var list))
                            _named[variable] = list = new List<IConstraint>();
                        list.Add(constraint);
                    }
                }
            }

            public int VariableCount { get; }

            // When false, conflicts gets (at least) the variables the failing constraint looked at.
            public bool IsConsistent(IVariable changed, Assignment assignment, HashSet<IVariable> conflicts)
            {
                if (_named.TryGetValue(changed, out var list))
                {
                    foreach (var constraint in list)
                    {
                        if (!constraint.Variables.All(assignment.IsAssigned))
                            continue;
                        if (constraint.IsActive(assignment) && !constraint.IsSatisfied(assignment))
                        {
                            conflicts.UnionWith(constraint.Variables);
                            return false;
                        }
                    }
                    // Forward checking: an unassigned neighbour with no value its decided named
                    // constraints allow prunes the branch now, not after every variable between.
                    foreach (var other in list.SelectMany(c => c.Variables).Distinct().Where(v => !assignment.IsAssigned(v)).ToList())
                    {
                        bool fits = false;
                        foreach (var value in other.Domain)
                        {
                            assignment.Set(other, value);
                            fits = _named[other].All(c => !c.Variables.All(assignment.IsAssigned) || !c.IsActive(assignment) || c.IsSatisfied(assignment));
                            assignment.Unassign(other);
                            if (fits)
                                break;
                        }
                        if (!fits)
                        {
                            conflicts.UnionWith(_named[other].SelectMany(c => c.Variables));
                            return false;
                        }
                    }
                }

                if (assignment.Count == VariableCount)
                {
                    assignment.Reads = conflicts;
                    bool holds = _unnamed.All(u => !u.Constraint.IsActive(assignment) || u.Constraint.IsSatisfied(assignment));
                    assignment.Reads = null;
                    return holds;
                }

                // Judge those never judged yet and those that looked at the changed variable.
                var due = new List<Unnamed>(_unjudged);
                _unjudged.Clear();
                if (_watchers.TryGetValue(changed, out var watching))
                    due.AddRange(watching);
                bool consistent = true;
                foreach (var unnamed in due)
                    consistent &= Judge(unnamed, assignment, conflicts);
                return consistent;
            }

            // False only when the constraint is active and fails on values it could read (then added
            // to conflicts).
            private bool Judge(Unnamed unnamed, Assignment assignment, HashSet<IVariable> conflicts)
            {
                foreach (var variable in unnamed.Reads)
                    _watchers[variable].Remove(unnamed);
                var reads = new HashSet<IVariable>();
                assignment.Reads = reads;
                bool holds = true;
                try
                {
                    holds = !unnamed.Constraint.IsActive(assignment) || unnamed.Constraint.IsSatisfied(assignment);
                }
                catch (Exception)
                {
                    // Reads an unassigned value: not decidable yet.
                }
                finally
                {
                    assignment.Reads = null;
                }

                unnamed.Reads = reads;
                if (!holds)
                    conflicts.UnionWith(reads);
                if (reads.Count == 0)
                    _unjudged.Add(unnamed);
                foreach (var variable in reads)
                {
                    if (!_watchers.TryGetValue(variable, out var set))
                        _watchers[variable] = set = new HashSet<Unnamed>();
                    set.Add(unnamed);
                }
                return holds;
            }
        }

        private class Unnamed
        {
            public Unnamed(IConstraint constraint) => Constraint = constraint;

            public IConstraint Constraint { get; }
            public HashSet<IVariable> Reads { get; set; } = new HashSet<IVariable>();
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
            // The variables that the failures of its values, and those below them, looked at.
            public HashSet<IVariable> Conflicts { get; } = new HashSet<IVariable>();
        }
    }
}
