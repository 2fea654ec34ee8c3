/*
 * Calls for a web notch when this member lacks the highest priority and the other member either
 * runs through the connection or terminates into its bottom.
 */
using System;
using RenraNex.Conditions.MemberConnection;
using STUDIO.Core.Conditions;
using System.Text.Json.Serialization;
using MemberConnection = RenraNex.Conditions.MemberConnection;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    [Serializable]
    [JsonDerivedType(typeof(WebNotchCondition), "RenraNex.Stud.ConnectionTypes.InPlane.WebNotchCondition")]
    public class WebNotchCondition : Condition<MemberConnectionPair>
    {
        public override bool Check(MemberConnectionPair value)
        {
            // The highest-priority member is never notched.
            if (MemberConnection.IsHighestPriority.Check(value.Member, value.Connection))
                return false;
            var otherMember = value.Connection.GetOtherMember(value.Member);
            if (!MemberConnection.IsTerminal.Check(otherMember, value.Connection, true, true))
                return true;
            if (MemberConnection.TerminatesIntoBottom.Check(otherMember, value.Connection))
                return true;
            return false;
        }
    }
}
