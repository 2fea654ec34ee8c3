using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using RenraNex.Connections;
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    /// <summary>
    /// Constrains the member types of all members at a connection together: one n-ary constraint
    /// over their member type variables, satisfied when <see cref="Predicate"/> accepts the values.
    /// </summary>
    public abstract class InvolvedMemberTypesBase : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        protected abstract bool Predicate(Dictionary<IVariable<Member, IMemberType>, IMemberType> dictionary);

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            var variables = component.MemberIds.Select(id => csp.MemberTypeVariables[id]).ToList();
            return new List<IConstraint> { new NaryConstraint<Member, IMemberType>(variables, Predicate) };
        }
    }
}
