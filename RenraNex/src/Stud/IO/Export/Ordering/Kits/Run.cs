using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;

namespace RenraNex.Stud.IO.Export.Ordering.Kits
{
    /// <summary>
    /// An ordered list of members laid end to end, whose length is the sum of theirs.
    /// </summary>
    public class Run
    {
        private readonly List<Member> _members = new List<Member>();

        public Run(bool isBottom)
        {
            IsBottom = isBottom;
        }

        // Whether the run is at the bottom of the stack (or the top)
        public bool IsBottom { get; set; }

        // Whether its empty
        public bool IsEmpty => _members.Count == 0;

        // Members that make-up the run
        public IReadOnlyList<Member> Members => _members;

        // Running length of the run
        public double Length => _members.Sum(m => m.Length);

        // Whether a given member can be added to this run given the max stack length specified
        public bool CanAdd(Member member, Stack stack)
        {
            // The fit is inclusive, so a member exactly filling the remaining length is accepted.
            // Length is summed again on each call.
            return stack.MaxLength - Length >= member.Length;
        }

        // Add a member
        public void Add(Member member)
        {
            _members.Add(member);
        }

        // Remove a member
        public void Remove(Member member)
        {
            // Remove uses the list's equality and drops only the first match.
            _members.Remove(member);
        }
    }
}
