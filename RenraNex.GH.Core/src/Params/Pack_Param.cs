using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for packs.
    /// </summary>
    public class Pack_Param : GH_Param<GH_Pack>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pack_Param"/> class.
        /// </summary>
        public Pack_Param() : base("Pack", "Pack", "Pack", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("6393b96f-8189-4590-96ba-1644d5134d0e");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
