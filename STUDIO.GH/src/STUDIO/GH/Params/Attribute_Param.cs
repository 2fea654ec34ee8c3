/*
 * Registers a Grasshopper parameter holding GH_Attribute items, shown under the RenraNex tab's
 * 00_Params panel in the quarternary exposure group without an icon.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class Attribute_Param : GH_Param<GH_Attribute>
    {
        public Attribute_Param() : base("Attribute", "Attr", "Attribute", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new ("a8588209-9cbd-453e-b43e-87529b3ffc3e");
        protected override System.Drawing.Bitmap Icon => null;

    }
}
