/*
 * A member table builder whose column arguments are fixed at construction, so one builder carries
 * one set of quantities through a build.
 */
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Builder;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;

namespace RenraNex.IO.Export.Schedules.Members
{
    public class MemberTableBuilder : TreeTableBuilder<Member, MemberScheduleArgs>
    {
        protected override MemberScheduleArgs ColumnArgs { get; }

        public MemberTableBuilder(MemberScheduleArgs columnArgs)
        {
            ColumnArgs = columnArgs;
        }
    }
}
