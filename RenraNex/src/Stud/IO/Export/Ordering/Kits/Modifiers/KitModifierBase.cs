/*
 * Shared size tests for modifiers, each measured against the longest stack currently in the kit.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Modifiers
{
    public abstract class KitModifierBase : IKitModifier
    {
        public abstract void Modify(Kit kit, List<IMemberListCheck> checks);
        /// <summary>
        /// With a longest stack of 100 and a threshold of 0.5, any stack under 50 is small.
        /// </summary>
        protected bool IsSmall(Stack stack, Kit kit, double threshold)
        {
            double max = kit.Stacks.Max(s => s.Length);
            return stack.Length < max * threshold;
        }
        protected bool IsSolid(Stack stack, Kit kit, double threshold)
        {
            double max = kit.Stacks.Max(s => s.Length);
            // A stack is solid when it has exactly one bottom member and reaches the threshold
            // share of the longest stack.
            return stack.Bottom.Members.Count == 1 && stack.Length >= max * threshold;
        }
        protected bool IsNonSolid(Stack stack, Kit kit, double threshold)
        {
            // Requires more than one bottom member, so a short stack with a single bottom member
            // is neither solid nor non-solid.
            return !IsSolid(stack, kit, threshold) && stack.Bottom.Members.Count > 1;
        }
    }
}
