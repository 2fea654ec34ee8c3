/*
 * Runs one member change on every member of a structure. It iterates a snapshot list, so the
 * change may modify the member collection safely.
 */
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using System.Linq;

namespace RenraNex.Changes.Structures.Proxies
{
    public class MembersProxy : Change<Structure>
    {
        public IChange<Member> MemberChange { get; set; }

        public MembersProxy(IChange<Member> memberChange)
        {
            MemberChange = memberChange;
        }

        public override void Apply(Structure value)
        {
            foreach (var member in value.Members.ToList())
            {
                MemberChange.Apply(member);
            }
        }
    }
}
