using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.QC.WebRemovals;
using RenraNex.Utility.QC.Assembly;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Initializers
{
    /// <summary>
    /// Builds stacks with the longest members as bottoms and fills the tops so the roller check
    /// passes, adding stacks until a fill succeeds.
    /// </summary>
    public class RollerErrorAvoidInit : IKitInitializer
    {
        public DisengagedRollers RollerCheck { get; set; }
        public ICondition<Member> ForceToTop { get; set; } = new FalseCondition<Member>();
        public ICondition<Member> Exclude { get; set; } = new FalseCondition<Member>();

        public RollerErrorAvoidInit() { }
        public RollerErrorAvoidInit(DisengagedRollers rollerCheck)
        {
            RollerCheck = rollerCheck;
        }

        public Kit Initiate(List<Member> members)
        {
            // Sum all for ceiling.
            int numStacks = (int)Math.Ceiling(members.Sum(m => m.Length) / (2 * members.Max(m => m.Length)));

            Kit kit = null;
            bool madeKit = false;
            while (!madeKit)
            {
                madeKit = TryCreateKit(members, numStacks, out kit);
                // The limit is tested after each attempt, so a kit found with more stacks than
                // members is still thrown away with an exception.
                if (numStacks > members.Count)
                {
                    // If the number of stacks exceeds the number of members, we can't create a valid kit.
                    throw new Exception("Unable to create kit with the given conditions. Please check the conditions and try again.");
                }

                numStacks++;
            }

            return kit;
        }

        private bool TryCreateKit(List<Member> members, int numStacks, out Kit kit)
        {
            kit = new Kit();

            // Get the longest pieces possible to be the bottoms.
            var bottomCandidates = members
                .Where(m => !Exclude.Check(m) && !ForceToTop.Check(m))
                .OrderByDescending(m => m.Length)
                .Take(numStacks);
            foreach (var member in bottomCandidates)
            {
                Stack stack = new Stack(member.Length);
                stack.Bottom.Add(member);
                kit.Stacks.Add(stack);
            }

            // Get the members to place in the groups. Make sure none are excluded.
            var placeableMembers = members.Except(bottomCandidates)
                .Where(m => !Exclude.Check(m))
                .ToList();

            // Nothing is left to place on the tops.
            if (placeableMembers.Count == 0)
            {
                return true;
            }

            // Members whose notch and end-truss punches cover more of their length are ranked
            // first, so ties in TryGetNext favour the riskier ones.
            StackScores scores = new StackScores(RollerCheck, kit, placeableMembers.OrderByDescending(m => GetRiskiness(m)));

            // Loop until every member is placed.
            int tries = 0;

            // Some kits are basically impossible. Be careful.
            while (!scores.IsEmpty && tries < 100)
            {
                if (!scores.TryGetNext(out Member member, out int stackIndex))
                    // There's no more place we can move. Return that we didn't finish the kit.
                    return false;

                kit.Stacks[stackIndex].Top.Add(member);
                scores.UpdateStack(stackIndex);
            }

            return true;
        }

        /// <summary>
        /// Fraction of the member's length covered by notch and end-truss punches, e.g. punches
        /// totalling 0.3 on a 3 long member give 0.1.
        /// </summary>
        private double GetRiskiness(Member member)
        {
            return member.Operations
                .Where(o => o.Name == "Notch" || o.Name == "EndTruss")
                .OfType<Machine1dPunch>().Select(so => so.Type)
                .OfType<IMachine1dPunchType>().Select(o => o.GetLength())
                .Sum() / member.Length;
        }
    }
}
