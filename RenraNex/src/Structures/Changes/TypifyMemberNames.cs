/*
 * Gives members one shared name per group, where the groups are formed by Comparer. Members the
 * comparer treats as equal get the same generated name.
 */
using RenraNex.Commands;
using RenraNex.Members;
using STUDIO.Core.Utility.NameGenerators;

namespace RenraNex.Structures.Changes;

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
        // GroupBy keeps groups in the order their first member appears, so NameGenerator.Next is
        // called once per group in that order. For example, three equal members with one distinct
        // member get two names.
        var groups = structure.Members.GroupBy(m => m, Comparer);
        foreach (var group in groups)
        {
            var name = NameGenerator.Next();
            foreach (var member in group)
                member.Name = name;
        }
    }
}
