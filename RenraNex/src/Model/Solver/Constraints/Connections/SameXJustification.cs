/*
 * For each connection, builds one n-ary constraint over the solver's YJustification variables. The
 * variables are looked up by the id of every member in the connection. Predicate is the test the
 * constraint applies to an assignment of those variables, and the constraint is returned as the
 * only item in the list.
 */
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    [System.Serializable]
    public class SameXJustification : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        public SameXJustification() {}

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            NaryConstraint<Member, YJustification> same = new NaryConstraint<Member, YJustification>
                (component.MemberIds.Select(id => csp.YJustificationVariables[id]), Predicate);

            return new List<IConstraint> { same };
        }

        private static bool Predicate(Dictionary<IVariable<Member, YJustification>, YJustification> dict)
        {
            return false;
        }
    }
}
