using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;

namespace RenraNex.Structures.Helpers;

/// <summary>
/// Transforms members inside the structure that pass the condition.
/// </summary>
public static class TransformMembers
{
    /// <summary>
    /// Transforms members inside the structure that match the condition.
    /// </summary>
    /// <param name="structure">Structure to use.</param>
    /// <param name="transform">Transform to apply.</param>
    /// <param name="condition">Condition to filter which members get transformed.</param>
    public static void Execute(Structure structure, Transform transform, ICondition<Member> condition)
    {
        // Get all members inside the structure and select the ones that pass the condition
        var validMembers = structure.Members.Where(condition.Check).ToList();

        // Cycle through each member that passes the condition and re-align them
        foreach (Member member in validMembers)
        {
            // validMembers is captured before transforming, so ReplaceMembers below receives the
            // same members even when the condition depends on position.
            member.Transform(transform);
        }

        // Replace these members inside the structure to update the AlignmentPlane.
        structure.ReplaceMembers(validMembers);
    }
}
