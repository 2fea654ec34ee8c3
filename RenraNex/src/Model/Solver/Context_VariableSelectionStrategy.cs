/*
 * Chooses the next unassigned variable for the solver. Member-type and connection-type variables
 * whose component already carries a type are picked first, members before connections, in problem
 * order. Otherwise it falls back to the unassigned variable with the smallest domain.
 */
using STUDIO.Core.Algorithms.Csp;
using RenraNex.Connections;
using RenraNex.Members;
using System.Linq;

namespace RenraNex.Model.Solver
{
    public class Context_VariableSelectionStrategy : IVariableSelectionStrategy
    {
        public IVariable SelectUnassignedVariable(IProblem problem, Assignment currentAssigment)
        {
            return TestCase(problem, currentAssigment);
        }
        private IVariable TestCase(IProblem problem, Assignment currentAssigment)
        {
            var strategy1 = problem.Variables
                .Where(v => !currentAssigment.IsAssigned(v));

            var strategy1Connection = strategy1.OfType<IVariable<Connection, IConnectionType>>();
            var strategy1Member = strategy1.OfType<IVariable<Member, IMemberType>>();

            var strategy1Combined = strategy1Member
                .Where(v => v.VariableObject.MemberType != null)
                .ToList<IVariable>()
                .Concat(strategy1Connection
                        .Where(v => v.VariableObject.ConnectionType != null));

            if (strategy1Combined.Count() > 0)
            {
                return strategy1Combined.First();
            }

            // Ties keep problem order because OrderBy is a stable sort.
            var strategy2 = strategy1.OrderBy(v => v.Domain.Count);

            // First throws InvalidOperationException when every variable is already assigned.
            return strategy2.First();

        }
    }
}
