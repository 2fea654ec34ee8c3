/*
 * For each stack whose top holds a single member that covers under 60% of its bottom, tries to
 * borrow the last top member of another stack. A move is kept only if every check passes on the
 * flattened kit. Otherwise it is undone and the next donor is tried.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers
{
    public class PreventSingleMemberTops : IKitModifier
    {
        public void Modify(Kit kit, List<IMemberListCheck> checks)
        {
            // Snapshot of the stacks to fix, taken before any tops change. Stacks filled by later
            // moves are still visited.
            foreach (var fixStack in kit.Stacks
                .Where(s => ShouldModify(s))
                .ToList())
            {
                foreach (var other in GetPotentialOtherStacks(kit, fixStack))
                {
                    var member = other.Top.Members.Last();

                    other.Top.Remove(member);
                    fixStack.Top.Add(member);

                    // The first donor whose move passes all checks wins. If none passes, the stack
                    // keeps its single top member.
                    if (IsValid(kit, checks))
                    {
                        break;
                    }

                    fixStack.Top.Remove(member);
                    other.Top.Add(member);
                }
            }
        }

        /// <summary>
        /// Example: a top of 30 on a bottom of 100 gives 0.3, which is below 0.6, so the stack is
        /// fixed.
        /// </summary>
        private bool ShouldModify(Stack stack)
        {
            // Less than 60% of the stack can be used for the top, and there's only 1 member in it.
            return stack.Top.Members.Count == 1 && stack.Top.Length / stack.Bottom.Length < 0.6;
        }

        private List<Stack> GetPotentialOtherStacks(Kit kit, Stack fixStack)
        {
            // Donors must have more than two top members, so they keep at least two. The borrowed
            // member must fit in the room left above the top, and the longest fitting member is
            // tried first.
            double remainingLength = fixStack.Bottom.Length - fixStack.Top.Length;
            return kit.Stacks
                .Where(s => s != fixStack)
                .Where(s => s.Top.Members.Count > 2)
                .Where(s => s.Top.Members.Last().Length <= remainingLength)
                .OrderByDescending(s => s.Top.Members.Last().Length)
                .ToList();
        }

        private bool IsValid(Kit kit, List<IMemberListCheck> checks)
        {
            // With an empty check list every move counts as valid, so the first candidate donor is
            // always used.
            return checks.All(check => check.Check(kit.Flatten).Passed);
        }
    }
}
