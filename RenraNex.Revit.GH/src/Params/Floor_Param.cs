/*
 * Hidden Grasshopper parameter type that carries GH_Floor values, listed under RenraNex.Revit >
 * Params with the shared red icon.
 */
using Grasshopper.Kernel;
using Rhino.Collections;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Revit.GH.Params
{
    public class Floor_Param : GH_Param<GH_Floor>
    {
        public Floor_Param() : base(new GH_InstanceDescription(
        "Floor", "Floor", "Revit Floor (DB.Floor) wrapper", "RenraNex.Revit", "Params"))
        { }

        /// <summary>
        /// Grasshopper uses this fixed GUID to match saved definitions to this parameter type.
        /// </summary>
        public override Guid ComponentGuid => new Guid("54626a11-605d-4690-9a1c-ec7bfe42da35");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden; // hide from canvas
    }
}
