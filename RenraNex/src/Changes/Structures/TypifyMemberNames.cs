/*
 * Gives one generated name to each group of members that the comparer treats as equal. Groups are
 * visited in order of their first member, and each group calls NameGenerator.Next once. Members
 * with no equal partner get a name of their own.
 */
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Utility.NameGenerators;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Structures
{
    public class TypifyMemberNames : Change<Structure>
    {
        public IEqualityComparer<Member> Comparer { get; set; }
        public INameGenerator NameGenerator { get; set; }

        public TypifyMemberNames(IEqualityComparer<Member> comparer, INameGenerator nameGenerator)
        {
            Comparer = comparer;
            NameGenerator = nameGenerator;
        }

        public override void Apply(Structure structure)
        {
            foreach (var group in structure.Members.GroupBy(m => m, Comparer))
            {
                // Only one name is drawn per group, so the number of names used equals the number
                // of distinct groups.
                string name = NameGenerator.Next();
                foreach (Member member in group)
                {
                    member.Name = name;
                }
            }
        }
    }
}
