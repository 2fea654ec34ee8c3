/*
 * A condition on a member-connection pair. It passes when every other member's local direction at
 * the connection is within Tolerance radians of perpendicular to the member's own. A connection
 * with no other member passes.
 */
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using System;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class IsOrthogonal : Condition<MemberConnectionPair>
    {

        public double Tolerance { get; set; } = 0.01;

        public IsOrthogonal() { }
        public IsOrthogonal(double tolerance) 
        {
            Tolerance = tolerance;
        }
        public override bool Check(MemberConnectionPair value)
        {

            return Check(value.Member, value.Connection, Tolerance);

        }

        public static bool Check(Member member, Connection connection, double tolerance)
        {
            var others = connection.Members;

            foreach (var other in others)
            {
                if (member.Id != other.Id)
                {
                    var dirMemb = connection.GetLocalMemberDirection(member.Id);
                    var dirOther = connection.GetLocalMemberDirection(other.Id);
                    // Abs keeps a signed angle from failing the test.
                    var angle = Math.Abs(dirMemb.AngleTo(dirOther));

                    // With Tolerance 0.01, an angle of 1.565 is 0.0058 off π/2 and passes. An
                    // angle of 1.55 is 0.0208 off and fails.
                    if (Math.Abs(Math.PI / 2 - angle) > tolerance)
                    {
                        return false;
                    }
                }

            }

            return true;
        }
    }
}
