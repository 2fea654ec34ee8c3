using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions;

namespace RenraNex.Connections.StudInPlane
{
    [System.Serializable]
    [JsonDerivedType(typeof(WebNotchCondition), "RenraNex.Connections.StudInPlane.WebNotchCondition")]
    public class WebNotchCondition : Condition<MemberConnectionPair> {
        public override bool Check(MemberConnectionPair value)
        {
            if (IsHighestPriority.Check(value.Member, value.Connection)) return false; //abort if priority is higher
            Member otherMember = value.Connection.GetOtherMember(value.Member);
            if (!IsTerminal.Check(otherMember, value.Connection)) return true; //if other member is not terminal, then we definitely need notch
            if (TerminatesIntoBottom.Check(otherMember, value.Connection)) return true; //if other member terminates into the bottom, a notch is required

            return false; //otherwise, notch is not required
        }
    }
}
