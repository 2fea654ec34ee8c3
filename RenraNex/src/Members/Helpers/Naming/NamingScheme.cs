/*
 * Names an assembly's members by handing each one to the first naming setup whose condition
 * accepts it. Each setup then names and orders its own group. When SortMembers is set, the members
 * are moved within their structure to follow the combined order. Members that no setup accepts
 * keep their names.
 */
using RenraNex.Assemblies;
using STUDIO.Core.Changes;
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.Helpers.Naming
{
    public class NamingScheme : Change<IAssembly>
    {
        private readonly IEnumerable<INamingSetup> _setups;

        public bool SortMembers { get; set; } = true;

        public NamingScheme(IEnumerable<INamingSetup> setups)
        {
            _setups = setups;
        }

        public override void Apply(IAssembly assembly)
        {
            Dictionary<INamingSetup, List<Member>> groups = _setups.ToDictionary(g => g, g => new List<Member>());

            foreach (Member member in assembly.GetMembers())
            {
                // First match wins, so the order of the setups decides any overlap.
                INamingSetup setup = _setups.FirstOrDefault(g => g.Condition.Check(member));
                if (setup != null)
                {
                    groups[setup].Add(member);
                }
            }

            List<Member> after = new List<Member>();
            foreach (KeyValuePair<INamingSetup, List<Member>> group in groups)
            {
                List<Member> sortedGroup = group.Key.ApplyNamesAndSort(group.Value);
                after.AddRange(sortedGroup);
            }
            if (SortMembers)
            {
                // The target index is the position in the list that joins all groups.
                for (int i = 0; i < after.Count; i++)
                    after[i].Structure.Members.MoveToIndex(after[i].Id, i);
            }
        }
    }
}
