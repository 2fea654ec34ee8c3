/*
 * Declares the Grasshopper parameter for GH_CSVRow values, accessed as single items and grouped
 * with the other RenraNex params under 00_Params in the quarternary band.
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
    public class CSVRow_Param : GH_Param<GH_CSVRow>
    {
        public CSVRow_Param() : base("CSVRow", "Row", "Comma-Separated Row", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Grasshopper uses this fixed identity when definitions are saved and reopened, and it
        /// must differ from every other component's GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("AE852F74-60DF-4B3F-B1A9-0C028F00BA9E");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
