/*
 * Admits a member and connection pair for the lip cut only when the member has a stud member type
 * whose section is not R.
 */
using STUDIO.Core.Conditions;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    internal class LipCutAtEndCondition : Condition<MemberConnectionPair>
    {
        public override bool Check(MemberConnectionPair value)
        {
            if (value.Member.MemberType is not StudMemberType memberType) { return false; }
            if (memberType.Section == StudSection.R) { return false; }

            return true;
        }
    }
}
