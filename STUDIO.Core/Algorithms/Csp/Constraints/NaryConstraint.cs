// N-ary constraints. NaryConstraint<TObj,TVal> judges the values of a set of variables of one kind
// (holds while any is unassigned). NaryConstraint<TContext> builds its own context from the
// assignment; it does not name its variables, so the solver checks it on complete assignments.
namespace STUDIO.Core.Algorithms.Csp.Constraints
{
    public class NaryConstraint<TObj, TVal> : ConstraintBase
    {
        private readonly Func<Dictionary<IVariable<TObj, TVal>, TVal>, bool> _predicate;

        public NaryConstraint(IEnumerable<IVariable<TObj, TVal>> variables, Func<Dictionary<IVariable<TObj, TVal>, TVal>, bool> predicate)
            : base(variables)
        {
            TypedVariables = Variables.Cast<IVariable<TObj, TVal>>().ToList();
            _predicate = predicate;
        }

        private IReadOnlyList<IVariable<TObj, TVal>> TypedVariables { get; }

        private bool Predicate(Dictionary<IVariable<TObj, TVal>, TVal> values) => _predicate(values);

        public override bool IsSatisfied(Assignment assignment)
        {
            var values = new Dictionary<IVariable<TObj, TVal>, TVal>();
            foreach (var variable in TypedVariables)
            {
                if (!assignment.IsAssigned(variable))
                    return true;
                values[variable] = assignment.GetValue(variable);
            }
            return Predicate(values);
        }
    }

    public abstract class NaryConstraint<TContext> : ConstraintBase
    {
        protected NaryConstraint() : base(Enumerable.Empty<IVariable>())
        {
        }

        protected abstract TContext BuildContext(Assignment assignment);

        public abstract bool Predicate(TContext context);

        public override bool IsSatisfied(Assignment assignment) => Predicate(BuildContext(assignment));
    }
}
