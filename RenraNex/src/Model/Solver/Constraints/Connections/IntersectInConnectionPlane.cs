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
    /// The member axes meet in the plane of the connection: the two connection points lie apart by no
    /// more than the tolerance along the connection's planar normal (members in one plane, e.g. a wall).
    /// Parallel members meeting at a point have no connection plane, so they do not meet in one.
    /// </summary>
    [Serializable]
    public class IntersectInConnectionPlane : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        public double Tolerance { get; set; }

        public IntersectInConnectionPlane(double tolerance = 0.01) { Tolerance = tolerance; }

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection connection, IConnectionType type)
        {
            Vector3d normal = connection.GetPlanarConnectionNormal();
            Vector3d spring = connection.GetConnectionPoint(connection.MemberIds[0]) - connection.GetConnectionPoint(connection.MemberIds[1]);
            bool inPlane = normal != null && Math.Abs(spring.Dot(normal.Normalized())) <= Math.Max(Tolerance, connection.DistanceTolerance);
            return new List<IConstraint> { new NaryConstraint<Connection, IConnectionType>(new[] { csp.ConnectionTypeVariables[connection.Id] }, _ => inPlane) };
        }

        public override void Scale(double factor) => Tolerance *= factor;
    }
}
