/*
 * Builds one constraint that accepts a connection when, for at least one listed (X, Y)
 * justification pair, its members are coplanar both at that X and at that Y justification. Each
 * pair becomes one option made of CoplanarX and CoplanarY constraints.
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
    /// The members at a connection are coplanar in X and in Y for at least one of the given
    /// (X, Y) justification pairs.
    /// </summary>
    [Serializable]
    public class CoplanarXY : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        public List<(XJustification X, YJustification Y)> Justifications { get; set; }
        public double Tolerance { get; set; }

        public CoplanarXY(List<(XJustification X, YJustification Y)> justifications, double tolerance = 0.01)
        {
            Justifications = justifications;
            Tolerance = tolerance;
        }

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            // Both constraints in an option take the same pair and Tolerance, so a pair counts
            // only when its X plane and its Y plane both match.
            var options = Justifications
                .Select(j => new CoplanarX(j.X, Tolerance).CreateConstraints(csp, component, type)
                    .Concat(new CoplanarY(j.Y, Tolerance).CreateConstraints(csp, component, type)).ToList())
                .ToList();
            return new List<IConstraint> { new AnyOfConstraint(options) };
        }

        public override void Scale(double factor) => Tolerance *= factor;

        /// <summary>Satisfied when every constraint of at least one option is satisfied.</summary>
        private class AnyOfConstraint : ConstraintBase
        {
            private readonly List<List<IConstraint>> _options;

            /// <summary>
            /// The variables are the distinct union of those of every inner constraint across all
            /// options.
            /// </summary>
            public AnyOfConstraint(List<List<IConstraint>> options) : base(options.SelectMany(o => o).SelectMany(c => c.Variables).Distinct())
            {
                _options = options;
            }

            /// <summary>
            /// An inactive inner constraint counts as met. An empty Justifications list gives no
            /// options, so Any returns false and this never holds.
            /// </summary>
            public override bool IsSatisfied(Assignment assignment)
                => _options.Any(o => o.All(c => !c.IsActive(assignment) || c.IsSatisfied(assignment)));
        }
    }
}
