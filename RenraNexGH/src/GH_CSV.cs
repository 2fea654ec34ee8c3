/*
 * Wraps a CSV table as Grasshopper goo. Duplicate copies the table through CSV.Duplicate, so
 * changes made downstream do not reach the original. The displayed text comes from the table's own
 * ToString.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Export;

namespace RenraNexGH
{
    public class GH_CSV : GH_Goo<CSV>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "CSV";

        public override string TypeDescription => "Comma Separated Values";

        public GH_CSV() : base() { }

        public GH_CSV(CSV csv) : base() { Value = csv; }

        public override IGH_Goo Duplicate() { return new GH_CSV(Value.Duplicate()); }

        public override string ToString() { return Value.ToString(); }
    }
}
