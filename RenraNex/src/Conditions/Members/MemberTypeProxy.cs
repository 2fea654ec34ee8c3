/*
 * Runs a member type condition on a member by passing the wrapped condition the member's
 * MemberType.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using System;

namespace RenraNex.Conditions.Members
{
    [Serializable]
    public class MemberTypeProxy : ProxyCondition<Member, IMemberType>
    {
        public MemberTypeProxy(ICondition<IMemberType> condition)
            : base(condition)
        {
        }

        protected override IMemberType GetProxy(Member value)
        {
            // The ! only silences the nullable warning; a member without a type reaches the
            // wrapped condition as null.
            return value.MemberType!;
        }
    }
}
