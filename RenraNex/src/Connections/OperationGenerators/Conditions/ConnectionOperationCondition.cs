/*
 * Base for conditions that decide whether a connection operation applies to a member. Subclasses
 * implement Check, and IsSatisfied combines it with Invert. Static helpers test whether the
 * connection lies at a member end and whether two members' normals are orthogonal.
 */
using RenraNex.Members;
using RenraNex.Projects;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization;

namespace RenraNex.Connections.OperationGenerators.Conditions
{
    [JsonConverter(typeof(InterfaceJsonConverter<ConnectionOperationCondition>))]
    public abstract class ConnectionOperationCondition : IConnectionOperationCondition
    {
        protected ConnectionOperationCondition()
        {
        }

        protected abstract bool Check(Member member, Connection connection);

        public bool Invert { get; set; }

        public bool IsSatisfied(Member member, Connection connection)
        {
            // XOR with Invert flips the result when Invert is true: Check true with Invert true
            // gives false.
            return Check(member, connection) ^ Invert;
        }

        public static bool IsTerminal(Member member, Connection connection)
        {
            var intersectionPoint = connection.IntersectionPoint;
            var isTerminal = false;
            // Terminal means the intersection point lies strictly closer than the connection's
            // IntersectionTolerance to either end of the axis.
            if (member.AnalyticalAxis.Start.DistanceTo(intersectionPoint) < connection.IntersectionTolerance) isTerminal = true; ;
            if (member.AnalyticalAxis.End.DistanceTo(intersectionPoint) < connection.IntersectionTolerance) isTerminal = true;

            return isTerminal;
        }

        public static bool IsOrthogonal(Member member, Connection connection)
        {
            var otherMember = connection.GetOtherMember(member);
            var _angle = member.Normal.AngleWith(otherMember.Normal, true);
            
            // Normals at 85° (about 1.4835 rad) give |π/2 − 1.4835| ≈ 0.087, which counts as
            // orthogonal only if the angular tolerance exceeds that.
            return System.Math.Abs(System.Math.PI/2 - System.Math.Abs(_angle)) < RenraNexProject.ActiveProject.AngularTolerance;
            
        }
    }
}
