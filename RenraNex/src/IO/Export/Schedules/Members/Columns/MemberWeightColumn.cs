/*
 * A schedule column giving member weight in a chosen weight unit. A member's weight comes from its
 * type's weight data applied to its length, in the active project's length units. Group rows sum
 * weight times quantity. Values render with a numeric format string followed by the suffix.
 */
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.Geometry.Units;
using RenraNex.Members;
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Schedules.Members.Columns
{
    public class MemberWeightColumn : TableColumn<Member, double, MemberScheduleArgs>
    {
        public WeightUnits WeightUnits { get; set; }
        public string Format { get; set; }
        public string Suffix { get; set; } = string.Empty;

        public MemberWeightColumn(WeightUnits weightUnits, string format = "N2", string suffix = "") : base("Weight")
        {
            Suffix = suffix;
            WeightUnits = weightUnits;
            Format = format;
        }

        public override double GetVal(Member item, TreePath path, MemberScheduleArgs args)
        {
            if (item.MemberType is null)
            {
                // A member with no type contributes zero weight, both to its own row and to group
                // sums.
                return 0;
            }

            LengthUnits lengthUnits = RenraNexProject.ActiveProject.LengthUnits;

            return item.MemberType.Weight.GetTotalWeight(item.Length, lengthUnits, WeightUnits);
        }

        public override double GetAggregate(IEnumerable<Member> items, TreePath path, MemberScheduleArgs args)
        {
            double sum = 0;

            foreach (Member m in items)
            {
                int qty = args.Quantities.TryGetValue(m, out var q) ? q : 1;

                // For example, a member weighing 12.5 with quantity 4 adds 50, and the same member
                // absent from Quantities adds 12.5.
                sum += GetVal(m, path, args) * qty;
            }

            return sum;
        }

        public override string RenderVal(double value)
        {
            return value.ToString(Format) + Suffix;
        }
    }
}
