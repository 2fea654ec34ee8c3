/*
 * Requires every member type chosen at a connection to have a width within Tolerance of the first
 * type's width.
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
    /// All member types at a connection have the same width, within the tolerance.
    /// </summary>
    [Serializable]
    public class SameMemberTypeWidth : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        public double Tolerance { get; set; }

        public SameMemberTypeWidth(double tolerance)
        {
            Tolerance = tolerance;
        }

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            var variables = component.MemberIds.Select(id => csp.MemberTypeVariables[id]);
            // Widths are measured against whichever type comes first in values, so with tolerance
            // 2, widths 10, 12 and 8 pass even though 12 and 8 differ by 4.
            return new List<IConstraint>
            {
                new NaryConstraint<Member, IMemberType>(variables, values =>
                    values.Values.All(t => Math.Abs(t.Width - values.Values.First().Width) <= Tolerance))
            };
        }

        /// <summary>
        /// Tolerance is a length, so it scales with the model.
        /// </summary>
        public override void Scale(double factor) => Tolerance *= factor;
    }
}
