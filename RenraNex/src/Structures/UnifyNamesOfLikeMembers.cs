/*
 * Gives every group of members that the supplied comparer treats as equal one fresh name from the
 * generator, so like members share a name. Groups follow the order in which each group first
 * appears in structure.Members, and that order decides which generated name each group receives.
 */
using RenraNex.Members;
using STUDIO.Core.Utility.NameGenerators;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Structures
{
    public static class UnifyNamesOfLikeMembers
    {
        public static void Execute(Structure structure, IEqualityComparer<Member> comparer, INameGenerator nameGenerator)
        {
            foreach (var group in structure.Members.GroupBy(m => m, comparer))
            {
                var name = nameGenerator.Next();
                foreach(var m in group)
                {
                    m.Name = name;
                }
            }
        }
    }
}
