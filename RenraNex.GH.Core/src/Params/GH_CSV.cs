/*
 * Wraps a CSV table as Grasshopper goo for CSV_Param. It counts as valid whenever a table is
 * present, and both duplication and text output delegate to the wrapped CSV.
 */
using Grasshopper.Kernel.Types;
using RH = Rhino;
using STUDIO.Core.Export;


namespace RenraNex.GH.Core.Params
{
    public class GH_CSV : GH_Goo<CSV>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "CSV";
        public override string TypeDescription => "Comma Separated Values";

        public GH_CSV() { }

        public GH_CSV(CSV csv)
        {
            Value = csv;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_CSV(Value.Duplicate());
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
