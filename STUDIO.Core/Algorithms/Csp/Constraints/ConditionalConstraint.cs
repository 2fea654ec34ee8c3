// Wraps a constraint that applies only while IsActive holds (decided from one controlling variable).
namespace STUDIO.Core.Algorithms.Csp.Constraints
{
    public abstract class ConditionalConstraint<TObj, TVal> : ConstraintBase
    {
        protected ConditionalConstraint(IConstraint inner, IVariable<TObj, TVal> variable)
            : base(InvolvedVariables(inner, variable))
        {
            Inner = inner;
            ConditionVariable = variable;
        }

        protected IConstraint Inner { get; }

        protected IVariable<TObj, TVal> ConditionVariable { get; }

        public abstract override bool IsActive(Assignment assignment);

        public override void Initialize(IProblem problem) => Inner.Initialize(problem);

        public override bool IsSatisfied(Assignment assignment) =>
            !IsActive(assignment) || !Inner.IsActive(assignment) || Inner.IsSatisfied(assignment);

        // An inner constraint that does not name its variables keeps this one unnamed too.
        private static IEnumerable<IVariable> InvolvedVariables(IConstraint inner, IVariable variable)
        {
            if (inner.Variables == null || inner.Variables.Count == 0)
                return Enumerable.Empty<IVariable>();
            return inner.Variables.Concat(new[] { variable }).Distinct();
        }
    }
}
