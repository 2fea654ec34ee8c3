/*
 * Checks for a stud member type with a given section, usable both on member types directly and on
 * members, where the member's type is tested.
 */
using STUDIO.Core.Conditions;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
    [Serializable]
    public class IsStudMemberTypeSection : Condition<IMemberType>, ICondition<Member>
    {
        public StudSection StudSection { get; set; }

        public IsStudMemberTypeSection(StudSection studSection)
        {
            StudSection = studSection;
        }

        public override bool Check(IMemberType value)
        {
            // Any member type that is not a stud type fails the pattern match and returns false.
            return value is StudMemberType studMemberType && studMemberType.Section == StudSection;
        }

        public bool Check(Member member)
        {
            // A member without a type fails here before the type check runs.
            return member.MemberType != null && Check(member.MemberType);
        }
    }
}
