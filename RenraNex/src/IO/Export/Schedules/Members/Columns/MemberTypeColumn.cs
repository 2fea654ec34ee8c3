/*
 * A schedule column showing the name of each member's type. The cell is empty when the member has
 * no type or the type has no name, and group rows leave it empty.
 */
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Schedules.Members.Columns
{
    public class MemberTypeColumn : BasicColumn<Member, string>
    {
        public MemberTypeColumn() : base("MemberType") { }

        public override string GetVal(Member item, TreePath path, IColumnArgs args)
        {
            return item.MemberType?.Name ?? string.Empty;
        }

        public override string GetAggregate(IEnumerable<Member> items, TreePath path, IColumnArgs args)
        {
            return string.Empty;
        }
    }
}
