/*
 * Wraps a single CSVRow as goo for CSVRow_Param, valid when a row is held; Duplicate builds a new
 * wrapper around CSVRow.Duplicate() and ToString shows the row's own text.
 */
using Grasshopper.Kernel.Types;
using RH = Rhino;
using STUDIO.Core.Export;


namespace RenraNex.GH.Core.Params
{
    public class GH_CSVRow : GH_Goo<CSVRow>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "CSV Row";
        public override string TypeDescription => "Comma Separated Row";

        public GH_CSVRow() { }

        public GH_CSVRow(CSVRow row)
        {
            Value = row;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_CSVRow(Value.Duplicate());
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
