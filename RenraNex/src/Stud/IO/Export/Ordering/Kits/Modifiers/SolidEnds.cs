/*
 * When a kit has both solid and non-solid stacks, reorders its stacks. The first solid stack goes
 * to the front, and the last solid stack goes to the end if there are at least two solid stacks.
 * Small stacks, below SmallThreshold times the longest, are then appended after everything else.
 * The remaining stacks keep their relative order.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Operations;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers
{
    public class SolidEnds : KitModifierBase
    {
        public double SolidThreshold { get; set; } = 0.9;
        public double SmallThreshold { get; set; } = 0.4;

        public override void Modify(Kit kit, List<IMemberListCheck> checks)
        {
            var solidStacks = kit.Stacks
                .Where(s => IsSolid(s, kit, SolidThreshold))
                .ToList();

            var nonSolidStacks = kit.Stacks
                .Where(s => IsNonSolid(s, kit, SolidThreshold))
                .ToList();

            // Nothing is reordered unless the kit mixes both kinds, for example when every stack
            // is a single full-length member.
            if (!nonSolidStacks.Any() || !solidStacks.Any())
                return;

            List<Stack> smallStacks = kit.Stacks
                .Where(s => IsSmall(s, kit, SmallThreshold))
                .ToList();

            // With the default thresholds (solid at 0.9 or more, small under 0.4), no stack is
            // both solid and small, so this removal never takes out a stack that is moved below.
            foreach (var stack in smallStacks)
            {
                kit.Stacks.Remove(stack);
            }

            var stackToMove = solidStacks.First();
            kit.Stacks.Remove(stackToMove);
            kit.Stacks.Insert(0, stackToMove);

            if (solidStacks.Count >= 2)
            {
                var rightStack = solidStacks.Last();
                kit.Stacks.Remove(rightStack);
                kit.Stacks.Add(rightStack);
            }

            foreach (var stack in smallStacks)
            {
                kit.Stacks.Add(stack);
            }
        }
    }
}
