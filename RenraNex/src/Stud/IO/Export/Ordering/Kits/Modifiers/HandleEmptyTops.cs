/*
 * Pairs up stacks whose tops are empty, in kit order. The bottom members of the second stack in
 * each pair move onto the top of the first, and the second stack is dropped. An unpaired last
 * stack is kept as is. All surviving stacks from this set are moved to the end of the kit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers
{
    public class HandleEmptyTops : IKitModifier
    {
        public void Modify(Kit kit, List<IMemberListCheck> checks)
        {
            List<Stack> emptyTopStacks = kit.Stacks
                .Where(s => s.Top.IsEmpty)
                .ToList();

            // Zero or one empty-top stack leaves nothing to pair.
            if (emptyTopStacks.Count() <= 1)
            {
                return;
            }

            List<Stack> combinedStacks = new List<Stack>();

            for (int i = 0; i < emptyTopStacks.Count(); i += 2)
            {
                // With three empty-top stacks, i=0 pairs stacks 0 and 1, and at i=2 the last stack
                // has no partner, so it is kept alone.
                if (i >= emptyTopStacks.Count() - 1)
                {
                    combinedStacks.Add(emptyTopStacks.ElementAt(i));
                    break;
                }

                Stack stack1 = emptyTopStacks.ElementAt(i);
                Stack stack2 = emptyTopStacks.ElementAt(i + 1);

                foreach (var member in stack2.Bottom.Members)
                {
                    stack1.Top.Add(member);
                }

                combinedStacks.Add(stack1);
            }

            // The second stack of each pair is removed here and never re-added, so its members now
            // live only in the first stack's top.
            foreach (var stack in emptyTopStacks.ToList())
            {
                kit.Stacks.Remove(stack);
            }

            foreach (var combinedStack in combinedStacks)
            {
                kit.Stacks.Add(combinedStack);
            }
        }
    }
}
