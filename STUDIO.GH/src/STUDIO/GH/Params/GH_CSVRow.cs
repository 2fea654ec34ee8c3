/*
 * Wraps a single CSV row as Grasshopper goo. It is the row-level counterpart of GH_CSV, with the
 * same validity, duplication and display pattern.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Export;

namespace STUDIO.GH.Params
{
    public class GH_CSVRow: GH_Goo<CSVRow>
    {
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => "CSV Row";
        public override string TypeDescription => "Comma Separated Row";

        #endregion

        #region Constructors

        public GH_CSVRow() : base() { }
        public GH_CSVRow(CSVRow row) : base(row) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            // Relies on CSVRow.Duplicate, so Value must be set before Grasshopper copies this goo.
            return new GH_CSVRow(Value.Duplicate());
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion
    }
}
