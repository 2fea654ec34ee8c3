using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Utility.NameGenerators;
using RenraNex.Members;

namespace RenraNex.Structures.Helpers;

/// <summary>
/// Sets the names of the given members to be the same based on how they are grouped
/// </summary>
public static class UnifyNamesOfLikeMembers
{
    /// <summary>
    /// Makes the names of members that are like to be the same based on given name generator and how they are grouped.
    /// </summary>
    /// <param name="structure">Structure protecting the members.</param>
    /// <param name="comparer">Comparer to check if the objects are the same.</param>
    /// <param name="nameGenerator">Name generator to use to update names.</param>
    public static void Execute(Structure structure, IEqualityComparer<Member> comparer, INameGenerator nameGenerator)
    {
        // Members the comparer treats as equal share one name, and each group takes the next name
        // from the generator.
        foreach (var group in structure.Members.GroupBy(m => m, comparer))
        {
            string name = nameGenerator.Next();
            foreach (var member in group)
            {
                member.Name = name;
            }
        }
    }
}
