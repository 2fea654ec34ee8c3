/*
 * Groups a structure's members into stacks for export. Execute picks a starting stack count and
 * retries TryCreateKit with one more stack each time until it succeeds. Each attempt seeds stacks
 * with the longest members as bottoms, then feeds the rest, riskiest first, to StackScores, which
 * chooses the member and stack for each top placement. Stacks left with empty tops are then paired
 * up. The finished sorting kit is copied into the State types and wrapped as KitData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.IO.Export.Ordering.Kits;
using RenraNex.Stud.IO.Export.Ordering.State;
using RenraNex.Stud.Operations;
using RenraNex.Stud.QC.WebRemovals;
using RenraNex.Structures;
using STUDIO.Core.Conditions;
// The sorter builds an Ordering.Kits kit (StackScores works on it); KitData takes the Ordering.State one.
using Kit = RenraNex.Stud.IO.Export.Ordering.Kits.Kit;
using Stack = RenraNex.Stud.IO.Export.Ordering.Kits.Stack;

namespace RenraNex.Stud.IO.Export.Ordering
{
    public class KitSorter
    {
        public DisengagedRollers RollerCheck { get; set; }
        /// <summary>
        /// Members passing this test cannot start a stack, so they can only land on a top run.
        /// </summary>
        public ICondition<Member> ForceToTop { get; set; }
        /// <summary>
        /// Members passing this test are never placed in any stack. This condition and ForceToTop
        /// are called without null checks, so both must be set before Execute.
        /// </summary>
        public ICondition<Member> Exclude { get; set; }

        public KitSorter(DisengagedRollers rollerCheck)
        {
            RollerCheck = rollerCheck;
        }

        public KitData Execute(Structure structure)
        {
            // Estimates the stacks needed from the idea that each stack holds about two
            // longest-member lengths. For example, members totalling 60 with a longest of 10 give
            // floor(60 / 20) = 3.
            var targetStacks = (int) Math.Floor(structure.Members.Sum(m => m.Length) / (2 * structure.Members.Max(m => m.Length)));
            Kit kit = null;
            var created = false;
            while (!created)
            {
                created = TryCreateKit(structure, targetStacks, out var currentKit);
                targetStacks += 1;
                kit = currentKit;
                // The retries stop once the count passes the member count, since no more stacks
                // can be seeded.
                if (!created && targetStacks > structure.Members.Count)
                {
                    throw new Exception("Unable to create kit with the given conditions. Please check the conditions and try again.");
                }
            }

            return kit == null ? null : new KitData(ToStateKit(kit));
        }

        /// <summary>
        /// Copies each stack's max length and its bottom and top members, in order, into the State
        /// kit that KitData reads.
        /// </summary>
        private static State.Kit ToStateKit(Kit kit)
        {
            var state = new State.Kit();
            foreach (var s in kit.Stacks)
            {
                var stack = new State.Stack(s.MaxLength);
                foreach (var m in s.Bottom.Members) stack.Bottom.Add(m);
                foreach (var m in s.Top.Members) stack.Top.Add(m);
                state.Stacks.Add(stack);
            }
            return state;
        }

        private bool TryCreateKit(Structure structure, int numStacks, out Kit kit)
        {
            kit = new Kit();
            // Each stack's max length is its starter's length, so the longest eligible members
            // allow the most room.
            var stackStarters = structure.Members
                .Where(m => !Exclude.Check(m) && !ForceToTop.Check(m))
                .OrderByDescending(m => m.Length)
                .Take(numStacks);
            foreach (var stackStarter in stackStarters)
            {
                var stack = new Stack(stackStarter.Length);
                stack.Bottom.Add(stackStarter);
                kit.Stacks.Add(stack);
            }

            // Excluded members are dropped here as well, and forced-to-top members rejoin the pool
            // to be placed on tops.
            var toSort = structure.Members.Except(stackStarters).Where(m => !Exclude.Check(m));
            var scores = new StackScores(RollerCheck, kit, toSort.OrderByDescending(GetRiskiness));
            var loopCount = 0;
            while (!scores.IsEmpty && loopCount < 100)
            {
                
                // A failed pick means some member fits no stack, so Execute retries with one more
                // stack.
                if (!scores.TryGetNext(out var toAdd, out var index))
                {
                    return false;
                }
                kit.Stacks[index].Top.Add(toAdd);
                scores.UpdateStack(index);
            }
            
            HandleEmptyTops(kit);

            return true;
        }

        /// <summary>
        /// Scores a member by the share of its length taken up by Notch and EndTruss operations.
        /// For example, operation lengths 2 and 3 on a member of length 50 give 0.1. Operations
        /// whose type does not resolve to a StudOperationType are skipped.
        /// </summary>
        private double GetRiskiness(Member member)
        {
            var operationTotalLength = member.Operations
                .Where(o => o.Name is "Notch" or "EndTruss")
                .OfType<StudOperation>()
                .Select(so => so.Type)
                .OfType<StudOperationType>()
                .Sum(o => o.GetLength());

            return operationTotalLength / member.Length;
        }

        /// <summary>
        /// Pairs stacks with empty tops, putting the second stack's bottom members on the first
        /// stack's top. For example, five empty-top stacks A to E leave A and C merged and E alone,
        /// while B and D are removed. A, C and E then move to the end of the stack list.
        /// </summary>
        private void HandleEmptyTops(Kit kit)
        {
            var emptyTops = kit.Stacks.Where(s => s.Top.IsEmpty).ToList();
            if (emptyTops.Count() <= 1)
            {
                return;
            }
            var combinedStacks = new List<Stack>();
            for (var i = 0; i < emptyTops.Count(); i += 2)
            {
                // in case the number isn't divisible by 2, safely break
                if (i >= emptyTops.Count() - 1)
                {
                    combinedStacks.Add(emptyTops.ElementAt(i));
                    break;
                }
                var topStack = emptyTops.ElementAt(i);
                var bottomStack = emptyTops.ElementAt(i + 1);
                foreach (var m in bottomStack.Bottom.Members)
                {
                    topStack.Top.Add(m);
                }
                combinedStacks.Add(topStack);
            }

            foreach (var stack in emptyTops.ToList())
            {
                kit.Stacks.Remove(stack);
            }

            foreach (var stack in combinedStacks)
            {
                kit.Stacks.Add(stack);
            }
        }
    }
}
