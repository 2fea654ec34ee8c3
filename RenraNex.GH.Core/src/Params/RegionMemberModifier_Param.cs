using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for modifying region members.
    /// </summary>
    public class RegionMemberModifier_Param : GH_Param<GH_RegionMemberModifier>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegionMemberModifier_Param"/> class.
        /// </summary>
        public RegionMemberModifier_Param() : base("Region Member Modifier", "MOD", "Region Member Modifier", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("53e3cfaa-c8cb-4425-a526-04d6e83bd5db");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
