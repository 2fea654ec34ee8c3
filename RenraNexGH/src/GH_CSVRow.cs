/*
 * Wraps a single CSV row as Grasshopper goo. Duplicate copies the row through CSVRow.Duplicate
 * rather than sharing it, and the displayed text comes from the row's own ToString.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Export;

namespace RenraNexGH
{
    public class GH_CSVRow : GH_Goo<CSVRow>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "CSV Row";

        public override string TypeDescription => "Comma Separated Row";

        public GH_CSVRow() : base() { }

        public GH_CSVRow(CSVRow row) : base() { Value = row; }

        public override IGH_Goo Duplicate() { return new GH_CSVRow(Value.Duplicate()); }

        public override string ToString() { return Value.ToString(); }
    }
}
