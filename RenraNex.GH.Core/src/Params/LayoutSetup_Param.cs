/*
 * Adds a Grasshopper parameter holding GH_LayoutSetup values, with item access and quarternary
 * exposure, under RenraNex / 00_Params.
 */
using System;
using Grasshopper.Kernel;

namespace RenraNex.GH.Core.Params
{
    public class LayoutSetup_Param : GH_Param<GH_LayoutSetup>
    {
        public LayoutSetup_Param() : base("LayoutSetup", "Layout", "A setup for a layout to be drawn", "RenraNex", "00_Params", GH_ParamAccess.item)
        {

        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Grasshopper finds this parameter in saved definitions by this GUID.
        /// </summary>
        public override Guid ComponentGuid =>  new Guid("a7043aa4-932e-4658-adb6-09abe5368e33");
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

    }
}
