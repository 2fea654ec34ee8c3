using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Operations;

namespace RenraNex.Structures.Helpers;

/// <summary>
/// Removes operations from members within a structure.
/// </summary>
public static class RemoveOperations
{
    /// <summary>
    /// Removes operations from members within a structure.
    /// </summary>
    /// <param name="structure">Structure to process.</param>
    /// <param name="condition">Condition to filter which operations get removed.</param>
    public static void Execute(Structure structure, ICondition<MemberOperationPair> condition)
    {
        // Only each member's own operations list changes, so the Members table can be enumerated
        // directly.
        foreach (var member in structure.Members)
        {
            // ToList takes a copy because operations are removed while the loop runs.
            foreach (IOperation operation in member.Operations.ToList())
            {
                if (condition.Check(new MemberOperationPair(member, operation)))
                    member.Operations.Remove(operation);
            }
        }
    }
}
