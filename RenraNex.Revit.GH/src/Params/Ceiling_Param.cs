/*
 * Hidden Grasshopper parameter type that carries GH_Ceiling values under RenraNex.Revit > Params,
 * with the shared red icon.
 */
using Grasshopper.Kernel;
using Rhino.Collections;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Revit.GH.Params
{
    class Ceiling_Param : GH_Param<GH_Ceiling>
    {
        public Ceiling_Param() : base(new GH_InstanceDescription(
       "Ceiling", "Ceiling", "Revit Ceiling (DB.Ceiling) wrapper", "RenraNex.Revit", "Params"))
        { }

        /// <summary>
        /// Grasshopper uses this fixed GUID to match saved definitions to this parameter type.
        /// </summary>
        public override Guid ComponentGuid => new Guid("9e3af8d2-da0a-4fd9-a444-f9c1641c346d");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Hidden keeps it off the toolbar.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}
