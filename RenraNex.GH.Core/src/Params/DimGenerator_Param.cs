/*
 * Declares the item-access Grasshopper parameter for GH_DimGenerator values, shown as "DIM" under
 * RenraNex 00_Params in the quarternary band with the red icon.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params.Utilities;
using RH = Rhino;
using STUDIO.Core.Drawings.Generators.Dims;


namespace RenraNex.GH.Core.Params
{
    public class DimGenerator_Param : GH_Param<GH_DimGenerator>
    {
        public DimGenerator_Param() : base("DimGenerator", "DIM", "Dim Generator", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Definitions store this GUID to recreate the parameter, so it has to stay constant.
        /// </summary>
        public override Guid ComponentGuid => new Guid("6DBF391D-0BD4-408F-A7C3-E8E21E59281A");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
