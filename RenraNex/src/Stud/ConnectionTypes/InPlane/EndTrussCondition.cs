/*
 * Accepts a member and connection pair only when IsOrthogonal reports the member as not orthogonal
 * within Tolerance and IsTerminal passes for the member at that connection.
 */
using System;
using RenraNex.Conditions.MemberConnection;
using STUDIO.Core.Conditions;
using System.Text.Json.Serialization;
using MemberConnection = RenraNex.Conditions.MemberConnection;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    [Serializable]
    [JsonDerivedType(typeof(EndTrussCondition), "RenraNex.Stud.ConnectionTypes.InPlane.EndTrussCondition")]
    public class EndTrussCondition : Condition<MemberConnectionPair>
    {
        /// <summary>
        /// Used only as the tolerance passed to IsOrthogonal.
        /// </summary>
        public double Tolerance { get; set; } = 0.01;

        public override bool Check(MemberConnectionPair value)
        {
            // Orthogonal joints are rejected first, so the terminal check runs only for angled
            // ones.
            if (MemberConnection.IsOrthogonal.Check(value.Member, value.Connection, Tolerance))
                return false;
            if (!MemberConnection.IsTerminal.Check(value.Member, value.Connection, true, true))
                return false;
            return true;
        }
    }
}
