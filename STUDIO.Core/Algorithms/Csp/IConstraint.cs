// A CSP constraint over an assignment.
namespace STUDIO.Core.Algorithms.Csp
{
    public interface IConstraint
    {
        // The variables the constraint reads. Empty means "not known": the solver then checks the
        // constraint only once every variable of the problem is assigned.
        IReadOnlyList<IVariable> Variables { get; }

        void Initialize(IProblem problem);

        // An inactive constraint does not apply to the assignment.
        bool IsActive(Assignment assignment);

        bool IsSatisfied(Assignment assignment);
    }
}
