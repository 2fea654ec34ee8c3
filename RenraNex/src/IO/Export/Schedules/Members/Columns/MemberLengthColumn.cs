/*
 * A schedule column giving each member's length. Group rows sum each length times its quantity.
 * Values render as lengths in the active project's units using a configurable format string.
 */
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Geometry.Units.Utilities;
using RenraNex.Members;
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Schedules.Members.Columns
{
    public class MemberLengthColumn : TableColumn<Member, double, MemberScheduleArgs>
    {
        public string Format { get; set; }

        public MemberLengthColumn(string format = "FI16") : base("Length")
        {
            Format = format;
        }

        public override double GetVal(Member item, TreePath path, MemberScheduleArgs args)
        {
            return item.Length;
        }

        public override double GetAggregate(IEnumerable<Member> items, TreePath path, MemberScheduleArgs args)
        {
            double totalLength = 0d;

            foreach (Member m in items)
            {
                // quantities dictionary: if missing key, fallback to 1
                int qty = args.Quantities.TryGetValue(m, out var q) ? q : 1;
                // A member standing for three identical pieces of length 10 adds 30. A member
                // absent from Quantities counts once.
                totalLength += m.Length * qty;
            }

            return totalLength;
        }

        public override string RenderVal(double value)
        {
            LengthUnits units = RenraNexProject.ActiveProject.LengthUnits;

            LengthFormatProvider format = LengthFormatProvider.Instance;

            // The doubled braces build a composite format such as "{0:FI16}", so Format reaches
            // the length format provider together with the Length value.
            return string.Format(format, $"{{0:{Format}}}", new Length(value, units));
        }
    }
}
