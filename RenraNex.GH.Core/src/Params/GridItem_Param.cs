/*
 * Adds a Grasshopper parameter holding GH_GridItem values, with item access and quarternary
 * exposure, under RenraNex / 00_Params.
 */
using System;
using System.ComponentModel.Design;
using Grasshopper.Kernel;


namespace RenraNex.GH.Core.Params
{
    public class GridItem_Param : GH_Param<GH_GridItem>
    {
        public GridItem_Param()
          : base("GridItem", "GI", "Represents a STUD-IO Grid Item", "RenraNex", "00_Params", GH_ParamAccess.item) { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Grasshopper finds this parameter in saved definitions by this GUID.
        /// </summary>
        public override Guid ComponentGuid => new Guid("aac13117-2404-416d-b4f6-79e8f7d58e45");
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    }
}
