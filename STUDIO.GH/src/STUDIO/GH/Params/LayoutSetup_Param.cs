using Grasshopper.Kernel;
using STUDIO.GH.Params.Base;
using System;
using System.Drawing;

namespace STUDIO.GH.Params
{
    public class LayoutSetup_Param : GH_Param<GH_LayoutSetup>
    {
        /// <summary>
        /// Shown as "LayoutSetup" with nickname "Layout" under RenraNex &gt; 00_Params, holding
        /// one item per input.
        /// </summary>
        public LayoutSetup_Param () : base("LayoutSetup", "Layout", "A setup for a layout to be drawn", "RenraNex", "00_Params", GH_ParamAccess.item) {}
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        /// <summary>
        /// This fixed id identifies the parameter in saved definitions, so it must stay the same
        /// across builds.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a7043aa4-932e-4658-adb6-09abe5368e33");
        protected override Bitmap Icon => null;
    }
}
