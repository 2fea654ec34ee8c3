/*
 * Holds the export stacking result and flattens it into member ids. A kit owns stacks, and each
 * stack has a bottom run and a top run of members limited by a shared max length. KitData and
 * StackData keep only the ids, and GetMemberOrder lists them with each member's stack index and
 * side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;

namespace RenraNex.Stud.IO.Export.Ordering.State
{
    public class Kit
    {
        public List<Stack> Stacks { get; set; } = new List<Stack>();

        /// <summary>
        /// Lists runs stack by stack, with the bottom run before the top run.
        /// </summary>
        public List<Run> Runs => Stacks
            .SelectMany(s => new List<Run>([s.Bottom, s.Top]))
            .ToList();
    }

    public class Stack
    {
        /// <summary>
        /// A stack is as long as its longer run.
        /// </summary>
        public double Length => System.Math.Max(Bottom.Length, Top.Length);

        public double MaxLength { get; set; }

        public Run Bottom { get; } = new Run(isBottom: true);
        public Run Top { get; } = new Run(isBottom: false);

        public Stack(double maxLength)
        {
            MaxLength = maxLength;
        }

        /// <summary>
        /// Checks the top run against this stack's max length.
        /// </summary>
        public bool CanAddToTop(Member member) => Top.CanAdd(member, this);

        
    }

    public class Run
    {
        public bool IsBottom { get; set; }

        public bool IsEmpty => _members.Count == 0;

        public IReadOnlyList<Member> Members => _members;
        private readonly List<Member> _members = new List<Member>();
        public double Length => _members.Sum(m => m.Length);
        
        public Run(bool isBottom)
        {
            IsBottom = isBottom;
        }

        /// <summary>
        /// A member fits when the room left is at least its length. For example, with max 10 and a
        /// run of 6, a member of 4 fits but one of 4.5 does not. Add itself does not check this.
        /// </summary>
        public bool CanAdd(Member member, Stack stack) => stack.MaxLength - Length >= member.Length;

        public void Add(Member member) => _members.Add(member);
    }

    public class KitData
    {
        public List<StackData> Stacks { get; set; } = new List<StackData>();

        public KitData(Kit kit)
        {
            Stacks = kit.Stacks.Select(s => new StackData(s)).ToList();
        }
        
        /// <summary>
        /// Lists members stack by stack, with bottoms (isTop false) before tops. The stack value is
        /// the stack's position in Stacks.
        /// </summary>
        public List<(Guid MemberId, int stack, bool isTop)> GetMemberOrder()
        {
            var output = new List<(Guid, int, bool)>();
            for (var i = 0; i < Stacks.Count; i++)
            {
                var stack = Stacks[i];
                foreach (var id in stack.BottomIds)
                {
                    output.Add((id, i, false));
                }
                foreach (var id in stack.TopIds)
                {
                    output.Add((id, i, true));
                }
            }
            return output;
        }
        
    }

    public class StackData
    {
        public List<Guid> BottomIds { get; set; } = new List<Guid>();
        public List<Guid> TopIds { get; set; } = new List<Guid>();

        public StackData(Stack stack)
        {
            BottomIds = stack.Bottom.Members.Select(m => m.Id).ToList();
            TopIds = stack.Top.Members.Select(m => m.Id).ToList();
        }
    }
}
