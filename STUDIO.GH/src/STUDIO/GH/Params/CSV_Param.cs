/*
 * Registers a Grasshopper parameter holding GH_CSV items, shown under the RenraNex tab's 00_Params
 * panel in the quarternary exposure group without an icon.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class CSV_Param : GH_Param<GH_CSV>
    {
        public CSV_Param() : base("CSV", "CSV", "Comma-Separated-Value", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("437aa08f-6807-475d-b7aa-a5fa6522a561");
        protected override System.Drawing.Bitmap Icon => null;
    }
}
