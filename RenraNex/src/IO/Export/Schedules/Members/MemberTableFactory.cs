/*
 * Builds a member schedule table from a member tree. When CombineLikeMembers is set, leaf members
 * that are fabrication-equal are merged on a duplicate of the tree, and the resulting counts reach
 * the columns through the schedule arguments. Columns derived from the tree's levels come before
 * the configured Columns.
 */
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Builder;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.Geometry;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.IO.Export.Schedules.Members.Utilities;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Schedules.Members
{
    public class MemberTableFactory
    {
        public TableOptions Options { get; set; } = new TableOptions();

        public bool CombineLikeMembers { get; set; } = true;

        public List<ITableColumn<Member, MemberScheduleArgs>> Columns { get; set; } = new List<ITableColumn<Member, MemberScheduleArgs>>();

        public Table CreateTable(Tree<Member> tree)
        {
            Tree<Member> workingTree = tree;

            // This stays empty unless members are combined, in which case every member counts as
            // one in the quantity, length and weight columns.
            IReadOnlyDictionary<Member, int> quantities = new Dictionary<Member, int>();

            if (CombineLikeMembers)
            {
                // Work with a duplicate so original is unchanged
                workingTree = workingTree.Duplicate();

                // Combining replaces group children in place, so it runs only on the duplicate,
                // and the caller's tree keeps all of its leaves.
                CombineTerminalDuplicatesOp op = new CombineTerminalDuplicatesOp();
                CombineTerminalDuplicatesReport report = new CombineTerminalDuplicatesReport();

                op.Apply(workingTree.Root, report);

                quantities = report.Quantities;
            }

            IReadOnlyList<ITableColumn<Member, MemberScheduleArgs>> depthColumns = LevelColumnFactory.FromTree<Member, MemberScheduleArgs>(workingTree.Root, false);

            MemberTableBuilder builder = new MemberTableBuilder(new MemberScheduleArgs(quantities));

            return builder.Build(
                root: workingTree.Root,
                columns: [.. depthColumns, .. Columns],
                options: Options,
                getName: (m) => m.Name);
        }
    }
}
