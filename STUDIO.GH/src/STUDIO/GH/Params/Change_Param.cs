/*
 * Registers a Grasshopper parameter holding GH_Change items, shown under the RenraNex tab's
 * 00_Params panel in the quarternary exposure group without an icon.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class Change_Param : GH_Param<GH_Change>
    {
        public Change_Param() : base("Change", "CH", "Change", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("b8588dcc-1702-4c01-85a8-557a1ac99e55");
        protected override System.Drawing.Bitmap Icon => null;

    }
}
