using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Comparers.Members;
using RenraNex.Members;

namespace RenraNex.Structures.Helpers;
/// <summary>
/// Members matching earlier conditions come first. A member matching several conditions is placed
/// by the first one.
/// </summary>
public class ReorderMembers
{
    public static void Execute(Structure structure, List<ICondition<Member>> orderingConditions)
    {
        // Create a list of the original members
        List<Member> remainingMembers = structure.Members.ToList();

        // Create a list to store the reordered members
        List<Member> reorderedMembers = new List<Member>();

        // Step 1: Apply the preceding order conditions
        foreach (var condition in orderingConditions)
        {
            // Get a list of members that match the current ordering condition
            List<Member> validMembers = remainingMembers.Where(m => condition.Check(m)).ToList();

            // Skip if this order has already beem applied
            if (validMembers.Count <= 0)
                continue;

            // Add the new ordered list of members
            reorderedMembers.AddRange(validMembers);

            // Update the remaining members list
            remainingMembers = remainingMembers.Except(validMembers).ToList();
        }

        // Step 2: Apply the custom ordering
        reorderedMembers.AddRange(remainingMembers);

        // Step 3: Update structure order (Important: Use MoveToIndex() to maintain indexing)
        for (int i = 0; i < reorderedMembers.Count; ++i)
        {
            // Moving to index i in ascending order means positions before i are already final when
            // i is handled.
            structure.Members.MoveToIndex(reorderedMembers[i].Id, i);
        }
    }
}
