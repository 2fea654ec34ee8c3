/*
 * Accepts a member–connection pair only when the member is not orthogonal to the connection within
 * Tolerance and the member ends at that connection.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Conditions.MemberConnection;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;

namespace RenraNex.Connections.StudInPlane
{
    [Serializable]
    [JsonDerivedType(typeof(EndTrussCondition), "RenraNex.Connections.StudInPlane.EndTrussCondition")]
    public class EndTrussCondition : Condition<MemberConnectionPair>
    {
        public double Tolerance { get; set; } = .01;

        public override bool Check(MemberConnectionPair value)
        {
            // Orthogonality is tested first, so a pair that fails it is rejected before the
            // terminal test runs.
            if (IsOrthogonal.Check(value.Member, value.Connection, Tolerance))
                return false;

            if (!IsTerminal.Check(value.Member, value.Connection))
                return false;

            return true;
        }

    }
}
