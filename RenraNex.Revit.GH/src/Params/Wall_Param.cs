/*
 * Declares the Grasshopper parameter that carries GH_Wall values in the RenraNex.Revit Params
 * group, hidden from the toolbar and identified by a fixed GUID.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Revit.GH.Params
{
    public sealed class Wall_Param : GH_Param<GH_Wall>
    {
        public Wall_Param() : base(new GH_InstanceDescription(
        "Wall",
        "Wall",
        "Revit Wall (DB.Wall) wrapper",
        "RenraNex.Revit",
        "Params"))
        { }

        public override Guid ComponentGuid => new Guid("B9A61B7B-DC1E-4E1D-B7D0-8E2F1E2C9E85");

        /// <summary>
        /// Returns no icon, unlike the other parameters that use RenraNex_Red.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => null;

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
