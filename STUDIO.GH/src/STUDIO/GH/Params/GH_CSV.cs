/*
 * Wraps a CSV export table as Grasshopper goo. It is valid only when a table is present, and
 * duplication asks the table for its own duplicate.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Export;

namespace STUDIO.GH.Params
{
    public class GH_CSV: GH_Goo<CSV>
    {
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => "CSV";
        public override string TypeDescription => "Comma Separated Values";

        #endregion

        #region Constructors

        public GH_CSV() : base() { }
        public GH_CSV(CSV csv) : base(csv) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            return new GH_CSV(Value.Duplicate());
        }

        public override string ToString()
        {
            // Panel text comes from the CSV's own ToString, with no fallback for an empty wrapper.
            return Value.ToString();
        }

        #endregion
    }
}
