/*
 * Registers a Grasshopper parameter holding GH_DrawingGenerator items, shown under the RenraNex
 * tab's 00_Params panel in the quarternary exposure group without an icon, for wiring generators
 * between components.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class DrawingGenerator_Param : GH_Param<GH_DrawingGenerator>
    {
        public DrawingGenerator_Param() : base("DrawingGenerator", "DG", "Drawing Generator", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("ed70cc89-0ff1-412a-baf2-fdc66048428b");
        protected override System.Drawing.Bitmap Icon => null;
    }
}
