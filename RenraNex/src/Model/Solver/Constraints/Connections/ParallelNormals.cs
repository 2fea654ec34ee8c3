/*
 * Constrains the involved-segment normals of every member at a connection to lie within Tolerance
 * of the first member's normal, and the Relate override lets OppositeNormals reuse this.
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
    /// The normals of the members' involved segments point the same way.
    /// </summary>
    [Serializable]
    public class ParallelNormals : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        public double Tolerance { get; set; } = 0.01;

        /// <summary>
        /// Each normal is compared only with the first, so with tolerance 0.01 two normals 0.008 on
        /// either side of it pass while lying 0.016 apart.
        /// </summary>
        protected virtual bool Relate(Vector3d first, Vector3d other) => first.AngleTo(other) <= Tolerance;

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            var variables = component.MemberIds.Select(id => csp.NormalVariables[(id, component.GetInvolvedSegment(id).Index)]).ToList();
            return new List<IConstraint>
            {
                new NaryConstraint<(Member, MemberSegment), Vector3d>(variables, values =>
                {
                    var normals = variables.Select(v => values[v]).ToList();
                    // With zero or one member, Skip(1) leaves nothing and All returns true.
                    return normals.Skip(1).All(n => Relate(normals[0], n));
                })
            };
        }
    }
}
