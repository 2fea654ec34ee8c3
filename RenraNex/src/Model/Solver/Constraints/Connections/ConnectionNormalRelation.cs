/*
 * Template that applies only to a connection lying in a plane. It requires the normal of each
 * member segment the connection involves to stand in a chosen relation to that plane's normal,
 * within a tolerance. CreateConstraints builds one NormalConstraint per member id, and Scale
 * multiplies the tolerance.
 */
using STUDIO.Core.Algorithms.Csp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    [Serializable]
    public class ConnectionNormalRelation : 
        ComponentConstraintTemplate<Connection, IConnectionType>
    {
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public NormalRelation NormalRelation { get; }

        public double Tolerance { get; set; }

        public ConnectionNormalRelation(NormalRelation normalRelation, double tolerance)
        {

            NormalRelation = normalRelation;
            Tolerance = tolerance;
        }

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection connection, IConnectionType type)
        {

            var constraints = new List<IConstraint>();

            var planarConnectionNormal = connection.GetPlanarConnectionNormal();

            // When the connection yields no planar normal, no constraint is produced and an empty
            // list is returned, so the connection adds nothing to the problem.
            if (planarConnectionNormal != null)
            {
                foreach (var memberId in connection.MemberIds)
                {
                    var segment = connection.GetInvolvedSegment(memberId);

                    // The key pairs the member id with the index of the segment this connection
                    // touches, the same (member id, segment index) key MemberNormalRelation uses
                    // for its segments.
                    var constraint = new NormalConstraint(
                        csp.NormalVariables[(memberId, segment.Index)],
                        planarConnectionNormal,
                        NormalRelation,
                        Tolerance
                    );

                    constraints.Add(constraint);
                }
            }

            return constraints;
        }

        public override void Scale(double factor)
        {
            // The tolerance scales linearly; for example, 0.01 with factor 2 becomes 0.02.
            Tolerance *= factor;
        }
    }
}
