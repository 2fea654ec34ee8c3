using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Utility.Filters;
using RenraNex.Commands;
using RenraNex.Members;

namespace RenraNex.Structures.Changes;

/// <summary>
/// Reorders the structure's members in place by the first ordering condition each member satisfies.
/// </summary>
public class ReorderMembers : Change<Structure>
{
    /// <summary>
    /// Orders based on the conditions with highest first. Members not satisfied by any condition will be pushed to the end.
    /// </summary>
    public List<ICondition<Member>> OrderingConditions { get; set; }

    public ReorderMembers(List<ICondition<Member>> orderingConditions)
    {
        OrderingConditions = orderingConditions;
    }
    
    public override void Apply(Structure structure)
    {
        var membersQueue = structure.Members.ToList();
        var orderedMembers = new List<Member>();
        
        foreach (var condition in OrderingConditions)
        {
            // Each member is claimed by the first matching condition only, so later conditions see
            // just the members still left.
            var matchingMembers = membersQueue.Where(condition.Check).ToList();
            if(matchingMembers.Count == 0) continue;
            orderedMembers.AddRange(matchingMembers);
            membersQueue = membersQueue.Except(matchingMembers).ToList();
        }
        
        // Add any members that didn't match any condition at the end
        orderedMembers.AddRange(membersQueue);

        // Moving each member to index i in turn leaves the structure in exactly the order of the
        // ordered list.
        for (var i = 0; i < orderedMembers.Count; i++)
            structure.Members.MoveToIndex(orderedMembers[i].Id, i);
    }
}
