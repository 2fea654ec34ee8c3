/*
 * Declares the Grasshopper parameter that holds GH_Attribute values with item access, listed under
 * RenraNex > 00_Params in the quarternary exposure band with the shared red icon.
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
    public class Attribute_Param : GH_Param<GH_Attribute>
    {
        public Attribute_Param() : base("Attribute", "Attr", "Attribute", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Saved definitions refer to the parameter by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("A8588209-9CBD-453E-B43E-87529B3FFC3E");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
