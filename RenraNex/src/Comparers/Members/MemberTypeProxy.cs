/*
 * Orders members by passing their member types to the wrapped comparer. A null member is passed on
 * as a null type, so the wrapped comparer decides how nulls rank.
 */
using System.Collections.Generic;
using RenraNex.Members;
using STUDIO.Core.Comparers;

namespace RenraNex.Comparers.Members
{
    public class MemberTypeProxy : IComparer<Member>
    {

        public IComparer<IMemberType> MemberTypeComparer { get; set; }

        public MemberTypeProxy(IComparer<IMemberType> memberTypeComparer)
        {
            this.MemberTypeComparer = memberTypeComparer;
        }
        public int Compare(Member x, Member y)
            => MemberTypeComparer.Compare(x?.MemberType, y?.MemberType);
    }
}
