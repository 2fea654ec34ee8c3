/*
 * Declares the Grasshopper parameter that carries GH_MemberGenerator values with item access,
 * listed under RenraNex > 00_Params.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class MemberGenerator_Param : GH_Param<GH_MemberGenerator>
    {
        public MemberGenerator_Param() : base("Member Generator", "MGen", "RenraNex Member Generator", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        /// <summary>
        /// Secondary exposure puts it in the second section of the subcategory panel, ahead of
        /// Connection Setup's quarternary slot.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("1bb3a025-7b13-40c8-83f6-0a34c4a7821b");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
