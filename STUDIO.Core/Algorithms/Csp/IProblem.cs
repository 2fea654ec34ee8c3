// A constraint satisfaction problem: variables and constraints.
namespace STUDIO.Core.Algorithms.Csp
{
    public interface IProblem
    {
        IReadOnlyList<IVariable> Variables { get; }

        IEnumerable<IConstraint> Constraints { get; }
    }

    /// <summary>
    /// Chooses which unassigned variable to assign next, given the problem and the partial
    /// assignment so far.
    /// </summary>
    public interface IVariableSelectionStrategy
    {
        IVariable SelectUnassignedVariable(IProblem problem, Assignment currentAssigment);
    }
}
