/*
 * Gives like members a shared name: members are visited in ascending name order, and each one is
 * checked against the members kept so far using the fabrication comparer. A match copies the kept
 * member's name; otherwise the member is kept as its group's representative.
 */
using RenraNex.Comparers.Members;
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Structures
{
    public static class StructurePostProcessor
    {


        public static void MergeNamesOfLikeMembers(Structure structure, bool ignoreNames = true,  int charsToConsider = 0) {
            // Iterate members by name description so like members with names earlier in the alphabet get prioritized
            var comparer = new MemberFabricationEqualityComparer(ignoreNames);
            if (!ignoreNames) {
                // The prefix length only applies when names take part in the comparison; with
                // ignoreNames true, charsToConsider is unused.
                comparer.NumOfNameCharsToConsider = charsToConsider;
            }
            var namedMemberSet = new HashSet<Member>(comparer);

            // OrderBy reads every name before yielding the first member, so renames made inside
            // the loop do not change the visiting order.
            foreach (var member in new List<Member>(structure.Members).OrderBy(m => m.Name)) {
                Member namedMember;
                if (namedMemberSet.TryGetValue(member, out namedMember)) {
                    member.Name = namedMember.Name;
                }
                else {
                    namedMemberSet.Add(member);
                }
            }
        }


    }
}
