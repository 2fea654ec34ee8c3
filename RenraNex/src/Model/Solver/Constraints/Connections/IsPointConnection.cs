/*
 * Builds one constraint on the connection's type variable whose outcome is fixed when it is built,
 * by the connection's IsPointConnection flag.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    /// <summary>
    /// The members meet at a point (their connection points lie within distance tolerance).
    /// </summary>
    [Serializable]
    public class IsPointConnection : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            // The flag is read once here, so the predicate ignores the assigned type and gives the
            // same result for every type.
            bool isPoint = component.IsPointConnection;
            return new List<IConstraint> { new NaryConstraint<Connection, IConnectionType>(new[] { csp.ConnectionTypeVariables[component.Id] }, _ => isPoint) };
        }
    }
}
