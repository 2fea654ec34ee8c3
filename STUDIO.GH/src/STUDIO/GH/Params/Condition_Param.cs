/*
 * Registers a Grasshopper parameter holding GH_Condition items, shown under the RenraNex tab's
 * 00_Params panel in the quarternary exposure group without an icon.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class Condition_Param : GH_Param<GH_Condition>
    {
        public Condition_Param() : base("Condition", "Cond", "Condition", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("2f6dd77f-7723-451b-bb2d-83b605620123");
        protected override System.Drawing.Bitmap Icon => null;

    }
}
