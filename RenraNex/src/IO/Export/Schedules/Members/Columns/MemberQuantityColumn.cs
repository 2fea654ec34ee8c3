using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Schedules.Members.Columns
{
    public class MemberQuantityColumn : TableColumn<Member, int, MemberScheduleArgs>
    {
        public MemberQuantityColumn() : base("Quantity") { }

        public override int GetVal(Member item, TreePath path, MemberScheduleArgs args)
        {
            // If the member is in the quantities dictionary, return that count; otherwise default to 1
            if (args.Quantities.TryGetValue(item, out var qty))
            {
                return qty;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Adds up quantities, counting members with no entry as one; quantities 3 and 2 plus one
        /// member with no entry give 6.
        /// </summary>
        public override int GetAggregate(IEnumerable<Member> items, TreePath path, MemberScheduleArgs args)
        {
            int total = 0;

            foreach (Member m in items)
            {
                // Sum up using the quantity or default to 1 if not found
                total += args.Quantities.TryGetValue(m, out var q) ? q : 1;
            }

            return total;
        }
    }
}
