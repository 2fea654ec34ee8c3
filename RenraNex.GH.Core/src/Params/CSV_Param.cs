/*
 * Declares the Grasshopper parameter that carries whole CSV tables as GH_CSV items, one per data
 * item, beside the row-level parameter in the same subcategory and band.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry.Layout;
using STUDIO.RhinoCommon.Converters;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params.Utilities;
using STUDIO.Core.Export;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    public class CSV_Param : GH_Param<GH_CSV>
    {
        public CSV_Param() : base("CSV", "CSV", "Comma-Separated-Value", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Keep this GUID unchanged, because Grasshopper matches saved parameters to their type by
        /// it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("437AA08F-6807-475D-B7AA-A5FA6522A561");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
