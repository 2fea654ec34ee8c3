/*
 * Names one group's members by sorting them along two plan directions and giving out consecutive
 * prefixed names from a fresh generator. When like members are combined, members that are equal
 * for fabrication (orientation included) are grouped. Each group is sorted, the groups are ordered
 * by their first member, and every member of a group shares one name.
 */
using RenraNex.Comparers.Members;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Projects;
using RenraNex.Utility.NameGenerators;

namespace RenraNex.Members.Helpers.Naming
{
    public class MemberNamingSchemeGroup
    {
        #region Properties

        public ICondition<Member> Condition { get; set; }
        public string Prefix { get; set; }
        public Vector2d PrimarySortingDirection { get; set; }
        public Vector2d SecondarySortingDirection { get; set; }
        public bool CombineNamesOfLikeMembers { get; set; }

        #endregion

        #region Constructors

        public MemberNamingSchemeGroup(ICondition<Member> condition, string prefix, Vector2d primarySortingDirection, Vector2d secondarySortingDirection, bool combineNamesOfLikeMembers)
        {
            Condition = condition;
            Prefix = prefix;
            PrimarySortingDirection = primarySortingDirection;
            SecondarySortingDirection = secondarySortingDirection;
            CombineNamesOfLikeMembers = combineNamesOfLikeMembers;
        }

        #endregion
        #region Methods

        public void ApplyNames(List<Member> members)
        {
            var sortedLists = new List<List<Member>>();
            var comparer = new MemberInPlanarAssemblyDirectionalComparer(PrimarySortingDirection, SecondarySortingDirection);
            if (CombineNamesOfLikeMembers)
            {
                // The grouping tolerance comes from the active project, so a project must be
                // active when this runs.
                var likenessEqualityComparer = new MemberFabricationEqualityComparer(RenraNexProject.ActiveProject.DistanceTolerance, true) { ConsiderAssemblyOrientation = true };
                
                var groupings = members.GroupBy(m => m, likenessEqualityComparer).ToList();
                var sortedNamingGroups = new List<List<Member>>();
                foreach (var grouping in groupings)
                {
                    // Sorting inside a group makes First() below the group's leading member by the
                    // same order used between groups.
                    sortedNamingGroups.Add(grouping.OrderBy(m => m, comparer).ToList());
                }

                sortedLists = sortedNamingGroups.OrderBy(g => g.First(), comparer).ToList();
            }
            else
            {
                // Without combining, each member becomes its own one-element group, so the naming
                // loop below handles both cases.
                sortedLists = members.OrderBy(m => m, comparer).Select(m => new List<Member> { m }).ToList();
                
            }

            var numbering = new NumericalNameGenerator() { Prefix = Prefix };
            foreach (var group in sortedLists)
            {
                // One name is drawn per group, not per member, so like members share it and
                // numbering restarts for every call.
                var name = numbering.Next();
                foreach (var member in group)
                {
                    member.Name = name;
                }
            }
        }

        #endregion
    }
}
