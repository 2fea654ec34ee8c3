// Shared base of the constraint kinds: the variables read, a no-op Initialize, always active.
namespace STUDIO.Core.Algorithms.Csp.Constraints
{
    public abstract class ConstraintBase : IConstraint
    {
        protected ConstraintBase(IEnumerable<IVariable> variables)
        {
            Variables = variables.ToList();
        }

        public IReadOnlyList<IVariable> Variables { get; }

        public virtual void Initialize(IProblem problem)
        {
        }

        public virtual bool IsActive(Assignment assignment) => true;

        public abstract bool IsSatisfied(Assignment assignment);
    }
}
