using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions;

namespace RenraNex.Connections.StudInPlane
{
    [System.Serializable]
    [JsonDerivedType(typeof(LipNotchCondition), "RenraNex.Connections.StudInPlane.LipNotchCondition")]
    public class LipNotchCondition : Condition<MemberConnectionPair> {
        public override bool Check(MemberConnectionPair value)
        {
            // Only stud members are notched.
            if (value.Member.MemberType is not StudMemberType memberType) return false; //abort if not stud member
            // U sections are never lip notched.
            if (memberType.Section == StudSection.U) return false;
            // The higher priority member passes through and keeps its lips.
            if (IsHighestPriority.Check(value.Member, value.Connection)) return false; //abort if priority is higher
            Member otherMember = value.Connection.GetOtherMember(value.Member);
            if (!IsTerminal.Check(otherMember, value.Connection)) return true; //if other member is not terminal, then we definitely need notch
            // A member ending into the top would hit the lip, so the lip is cut for it to pass.
            if (TerminatesIntoTop.Check(otherMember, value.Connection)) return true; //if other member terminates into the top, a notch is required for the lip to pass by

            return false; //otherwise, notch is not required
        }
    }
}
