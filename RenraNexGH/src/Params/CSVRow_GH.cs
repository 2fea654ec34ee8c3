/*
 * Wraps a CSVRow as Grasshopper data. Duplicate wraps whatever the row's own Duplicate call
 * returns instead of the same instance, and ToString passes through to the row.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Export;

namespace RenraNexGH.Params
{
    public class CSVRow_GH : GH_Goo<CSVRow>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "CSV Row";

        public override string TypeDescription => "Delimiter Separated Row";

        public CSVRow_GH() { }

        public CSVRow_GH(CSVRow row)
        {
            Value = row;
        }

        public override IGH_Goo Duplicate() => new CSVRow_GH(Value.Duplicate());

        public override string ToString() => Value.ToString();
    }
}
