using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Utility.Comparers;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Members.Helpers;
using RenraNex.Projects;

namespace RenraNex.Structures.Helpers;

/// <summary>
/// Splits all members in the structure up at their intersection points with the other members in the structure.
/// </summary>
public static class SplitMembers
{
    /// <summary>
    /// Splits all members in the structure up at their intersection points with the other members in the structure.
    /// </summary>
    /// <param name="structure">Structure to process.</param>
    /// <param name="intersectors">What will be included when determining what members intersect.</param>
    /// <param name="tolerance">How far away that two members have to be for them to be considered intersected.</param>
    /// <param name="condition">Condition to filter which members are a candidate to be split during this process.</param>
    public static void Execute(Structure structure, IEnumerable<IMemberIntersector> intersectors, ICondition<Member> condition, double tolerance)
    {
        // Flag when we are finished splitting
        bool didSplit = false;

        // Find all of the intersections for each member and split at that point
        foreach (var member in structure.Members.Where(condition.Check).ToList())
        {
            // Try to find all of the intersections of this member
            var splitPoints = new List<double>();
            // All intersectors contribute, and points found by several of them are merged later by
            // the tolerant Distinct.
            foreach (var intersector in intersectors)
            {
                // Members that no intersector reports are left whole.
                if (intersector.TryGetIntersection(member, out var intersections))
                {
                    // If there were other points that were discovered
                    splitPoints.AddRange(intersections);
                }
            }

            // Avoid operating if this member doesn't intersect any others
            if (splitPoints.Count <= 0)
                continue;

            // Flag that we have split some members
            didSplit = true;

            // Split the member at the discovered intersections
            Split.Execute(member, splitPoints.Distinct(new DoubleTolerantEqualityComparer(tolerance)), tolerance);
        }

        // Regenerate the structure if we did any splitting to make sure that everyone is in-sync
        if (didSplit)
            structure.Regenerate();
    }
}
