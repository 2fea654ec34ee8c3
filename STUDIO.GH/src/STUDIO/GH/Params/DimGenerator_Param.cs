/*
 * Registers a Grasshopper parameter holding GH_DimGenerator items, shown under the RenraNex tab's
 * 00_Params panel in the quarternary exposure group without an icon.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class DimGenerator_Param : GH_Param<GH_DimGenerator>
    {
        public DimGenerator_Param() : base("DimGenerator", "DIM", "Dim Generator", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("6dbf391d-0bd4-408f-a7c3-e8e21e59281a");
        protected override System.Drawing.Bitmap Icon => null;
    }
}
