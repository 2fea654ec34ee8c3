/*
 * A schedule column showing each member's name, with a null member or name shown as empty text.
 * Group rows always leave the cell empty.
 */
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Schedules.Members.Columns
{
    public class MemberNameColumn : BasicColumn<Member, string>
    {
        public MemberNameColumn() : base("Name") { }

        public override string GetVal(Member item, TreePath path, IColumnArgs args)
        {
            return item?.Name ?? string.Empty;
        }

        public override string GetAggregate(IEnumerable<Member> items, TreePath path, IColumnArgs args)
        {
            return string.Empty;
        }
    }
}
