/*
 * Registers a Grasshopper parameter holding GH_EdgeSetup items under RenraNex, 00_Params, so
 * components can pass EdgeSetup values along wires.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;


namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Grasshopper parameter that carries EdgeSetup values between components, shown in the
    /// RenraNex params tab.
    /// </summary>
    public class EdgeSetup_Param : GH_Param<GH_EdgeSetup>
    {
        /// <summary>
        /// Item access makes this a single-value parameter by default.
        /// </summary>
        public EdgeSetup_Param() : base(
            nickname: "ESetup",

            name: "EdgeSetup",
            description: "EdgeSetup",
            category: "RenraNex",
            subcategory: "00_Params",
            access: GH_ParamAccess.item)
        { }


        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Saved definitions identify the parameter by this GUID, so changing it stops existing
        /// files from resolving it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("84d3e21b-f64c-46b3-af6d-10cf95d0e42c");

        protected override Bitmap Icon { get => RenraNexGHResources.RenraNex_Red; }
    }
}
