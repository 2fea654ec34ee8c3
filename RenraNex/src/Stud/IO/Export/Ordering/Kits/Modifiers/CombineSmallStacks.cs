/*
 * Pulls out stacks shorter than SmallThreshold times the longest stack and repacks them, in their
 * original order, into new stacks. Each new stack may be as long as the longest remaining stack,
 * and the new stacks go at the end of the kit.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers
{
    public class CombineSmallStacks : KitModifierBase
    {
        public double SmallThreshold { get; set; } = 0.5;

        public override void Modify(Kit kit, List<IMemberListCheck> checks)
        {
            List<Stack> smallStacks = kit.Stacks
                .Where(s => IsSmall(s, kit, SmallThreshold))
                .ToList();

            foreach (var stack in smallStacks)
            {
                kit.Stacks.Remove(stack);
            }

            // Measured after the small stacks are removed. With a threshold at or below 1, the
            // longest stack is never small, so at least one stack remains for Max.
            double maxLength = kit.Stacks.Max(s => s.Length);
            Queue<Stack> queue = new Queue<Stack>(smallStacks);

            while (queue.Count > 0)
            {
                var stack = new Stack(maxLength);

                // Greedy in queue order: small stacks are merged in until the next one would
                // overflow either run, and then a fresh stack is started. Example with maxLength
                // 100 and bottoms of 40, 30 and 50: the first new stack takes 40 and 30 (70), and
                // 50 would reach 120, so it starts a second stack.
                while (TryAdd(stack, queue.Peek()))
                {
                    queue.Dequeue();

                    if (queue.Count == 0)
                    {
                        break;
                    }
                }

                kit.Stacks.Add(stack);

                stack = new Stack(maxLength);
            }
        }

        /// <summary>
        /// Both runs are checked before anything is copied, so a refused add leaves the target
        /// stack untouched.
        /// </summary>
        private bool TryAdd(Stack stack, Stack other)
        {
            if (stack.Bottom.Length + other.Bottom.Length > stack.MaxLength)
            {
                return false;
            }

            if (stack.Top.Length + other.Top.Length > stack.MaxLength)
            {
                return false;
            }

            foreach (var member in other.Bottom.Members)
            {
                stack.Bottom.Add(member);
            }

            foreach (var member in other.Top.Members)
            {
                stack.Top.Add(member);
            }

            return true;
        }

    }
}
