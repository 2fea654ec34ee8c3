// Plain list-backed CSP.
namespace STUDIO.Core.Algorithms.Csp
{
    public class Problem : IProblem
    {
        /// <summary>
        /// Variables and Constraints return these lists themselves, so items added later through
        /// the Add methods show in both views.
        /// </summary>
        private readonly List<IVariable> _variables = new List<IVariable>();
        private readonly List<IConstraint> _constraints = new List<IConstraint>();

        public Problem()
        {
        }

        /// <summary>
        /// Copies the elements of both sequences once, keeping duplicates and order; later changes
        /// to the source collections are not seen.
        /// </summary>
        public Problem(IEnumerable<IVariable> variables, IEnumerable<IConstraint> constraints)
        {
            _variables.AddRange(variables);
            _constraints.AddRange(constraints);
        }

        public IReadOnlyList<IVariable> Variables => _variables;

        public IEnumerable<IConstraint> Constraints => _constraints;

        public void AddVariable(IVariable variable) => _variables.Add(variable);

        public void AddConstraint(IConstraint constraint) => _constraints.Add(constraint);

        public void AddConstraints(IEnumerable<IConstraint> constraints) => _constraints.AddRange(constraints);
    }
}
