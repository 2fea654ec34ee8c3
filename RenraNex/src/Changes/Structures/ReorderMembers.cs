/*
 * Reorders a structure's members in place by a list of conditions in priority order. Each member
 * goes with the first condition that matches it. Members matched by no condition keep their
 * relative order at the end. For example, with [A,B,C], a first condition matching C and a second
 * matching A, the result is C, A, B.
 */
using RenraNex.Structures;
using STUDIO.Core.Changes;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Changes.Structures
{
    public class ReorderMembers : Change<Structure>
    {
        public List<ICondition<Member>> OrderingConditions { get; set; }

        public ReorderMembers(List<ICondition<Member>> orderingConditions)
        {
            OrderingConditions = orderingConditions;
        }

        public override void Apply(Structure structure)
        {
            var remainingMembers = structure.Members.ToList();
            var orderedMembers = new List<Member>();

            foreach (var condition in OrderingConditions)
            {
                var filteredMembers = remainingMembers.Where(condition.Check).ToList();
                if (filteredMembers.Count > 0)
                {
                    orderedMembers.AddRange(filteredMembers);
                    // Matched members are removed from the pool, so a later condition cannot place
                    // them a second time.
                    remainingMembers = remainingMembers.Except(filteredMembers).ToList();
                }
            }

            orderedMembers.AddRange(remainingMembers);

            // Moving members in ascending index order leaves positions below i already holding
            // their final members.
            for (int i = 0; i < orderedMembers.Count; i++)
            {
                structure.Members.MoveToIndex(orderedMembers[i].Id, i);
            }
        }
    }
}
