/*
 * Registers a Grasshopper parameter holding GH_CSVRow items, shown under the RenraNex tab's
 * 00_Params panel in the quarternary exposure group without an icon.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class CSVRow_Param : GH_Param<GH_CSVRow>
    {
        public CSVRow_Param() : base("CSVRow", "Row", "Comma-Separated Row", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("ae852f74-60df-4b3f-b1a9-0c028f00ba9e");
        protected override System.Drawing.Bitmap Icon => null;
    }
}
