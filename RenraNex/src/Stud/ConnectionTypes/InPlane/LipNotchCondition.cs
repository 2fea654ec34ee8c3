using System;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Conditions;
using System.Text.Json.Serialization;
using MemberConnection = RenraNex.Conditions.MemberConnection;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    /// <summary>
    /// Notch the lip when this member has the lower priority and the other member
    /// either passes through or ends into its top. U sections have no lip and never notch.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(LipNotchCondition), "RenraNex.Stud.ConnectionTypes.InPlane.LipNotchCondition")]
    public class LipNotchCondition : Condition<MemberConnectionPair>
    {
        public override bool Check(MemberConnectionPair value)
        {
            StudMemberType memberType = value.Member.MemberType as StudMemberType;
            if (memberType == null || memberType.Section == StudSection.U)
                return false;
            if (MemberConnection.IsHighestPriority.Check(value.Member, value.Connection))
                return false;
            Member otherMember = value.Connection.GetOtherMember(value.Member);
            if (!MemberConnection.IsTerminal.Check(otherMember, value.Connection, true, true))
                return true;
            if (MemberConnection.TerminatesIntoTop.Check(otherMember, value.Connection))
                return true;
            return false;
        }
    }
}
