/*
 * Names members with a numbered prefix in positional order, using a comparer built from the
 * primary and secondary directions. When CombineNamesOfLikeMembers is set, fabrication-equal
 * members are grouped first so that each group shares one name. Members come back in naming order
 * so the caller can reorder them.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Comparers.Members;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Utility.NameGenerators;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.Helpers.Naming
{
    public class SortedNamingSetup : INamingSetup
    {
        public ICondition<Member> Condition { get; set; }

        public string Prefix { get; set; }

        public Vector2d PrimarySortingDirection { get; set; }
        public Vector2d SecondarySortingDirection { get; set; }
        public bool ConsiderAssemblyOrientation { get; set; } = true;

        public bool CombineNamesOfLikeMembers { get; set; }

        public SortedNamingSetup(ICondition<Member> condition, string prefix, Vector2d primarySortingDirection, Vector2d secondarySortingDirection, bool combineNamesOfLikeMembers)
        {
            Condition = condition;

            Prefix = prefix;

            PrimarySortingDirection = primarySortingDirection;
            SecondarySortingDirection = secondarySortingDirection;
            CombineNamesOfLikeMembers = combineNamesOfLikeMembers;
        }

        public List<Member> ApplyNamesAndSort(List<Member> members)
        {
            List<List<Member>> groups = new List<List<Member>>();

            MemberInPlanarAssemblyDirectionalComparer comparer =
                new MemberInPlanarAssemblyDirectionalComparer(PrimarySortingDirection, SecondarySortingDirection);

            // Like members are matched within the project distance tolerance, optionally also by
            // assembly orientation. Each group is sorted internally, and the groups are ordered by
            // their first, lowest-sorting member.
            if (CombineNamesOfLikeMembers)
            {
                MemberFabricationEqualityComparer equalComparer =
                    new MemberFabricationEqualityComparer(RenraNexProject.ActiveProject.DistanceTolerance, true)
                    {
                        ConsiderAssemblyOrientation = ConsiderAssemblyOrientation
                    };

                IEnumerable<IGrouping<Member, Member>> equalGroups = members.GroupBy(m => m, equalComparer);
                List<List<Member>> innerComparisons = new List<List<Member>>();
                foreach (IGrouping<Member, Member> g in equalGroups)
                {
                    innerComparisons.Add(g.OrderBy(m => m, comparer).ToList());
                }

                groups = innerComparisons.OrderBy(g => g.First(), comparer).ToList();
            }
            else
            {
                // Without combining, each member forms its own group and gets its own name.
                groups = members.OrderBy(m => m, comparer).Select(m => new List<Member>() { m }).ToList();
            }

            // A new generator on each call restarts numbering for every batch handed in; one name
            // is drawn per group, in group order.
            NumericalNameGenerator gen = new NumericalNameGenerator() { Prefix = Prefix };
            foreach (List<Member> group in groups)
            {
                string name = gen.Next();
                foreach (Member member in group)
                {
                    member.Name = name;
                }
            }

            return groups.SelectMany(g => g).ToList();
        }
    }
}
