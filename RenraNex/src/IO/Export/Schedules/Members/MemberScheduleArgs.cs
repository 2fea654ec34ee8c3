/*
 * Carries per-member counts to the schedule columns, which treat a member absent from the map as a
 * single piece.
 */
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Schedules.Members
{
    public class MemberScheduleArgs : ColumnArgs
    {
        public IReadOnlyDictionary<Member, int> Quantities { get; }

        public MemberScheduleArgs(IReadOnlyDictionary<Member, int> quantities)
        {
            Quantities = quantities;
        }
    }
}
