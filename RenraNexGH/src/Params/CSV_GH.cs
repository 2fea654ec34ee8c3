/*
 * Wraps a CSV as Grasshopper data. Duplicate wraps whatever the CSV's own Duplicate call returns
 * instead of the same instance, and ToString passes through to it.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Export;

namespace RenraNexGH.Params
{
    public class CSV_GH : GH_Goo<CSV>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "CSV";

        public override string TypeDescription => "Delimiter Separated Values";

        public CSV_GH() { }

        public CSV_GH(CSV csv)
        {
            Value = csv;
        }

        public override IGH_Goo Duplicate() => new CSV_GH(Value.Duplicate());

        public override string ToString() => Value.ToString();
    }
}
