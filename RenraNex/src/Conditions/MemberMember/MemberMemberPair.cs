/*
 * Holds two members as one input so conditions over member pairs share a single value type;
 * AreSideBySide treats Member1 and Member2 differently, so their order can matter.
 */
using RenraNex.Members;

namespace RenraNex.Conditions.MemberMember
{
    public class MemberMemberPair
    {
        public Member Member1 { get; set; }
        public Member Member2 { get; set; }

        public MemberMemberPair(Member member1, Member member2)
        {
            Member1 = member1;
            Member2 = member2;
        }
    }
}
