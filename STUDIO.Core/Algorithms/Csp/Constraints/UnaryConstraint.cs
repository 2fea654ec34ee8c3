// Constraint on the value of one variable. Holds while the variable is unassigned.
namespace STUDIO.Core.Algorithms.Csp.Constraints
{
    public abstract class UnaryConstraint<TObj, TVal> : ConstraintBase
    {
        protected UnaryConstraint(IVariable<TObj, TVal> variable) : base(new IVariable[] { variable })
        {
            Variable = variable;
        }

        public IVariable<TObj, TVal> Variable { get; }

        protected abstract bool Predicate(TVal value);

        public override bool IsSatisfied(Assignment assignment) =>
            !assignment.IsAssigned(Variable) || Predicate(assignment.GetValue(Variable));
    }
}
