using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents parameters for a region strategy within the RenraNex GHA, allowing configuration and management of region-related settings.
    /// </summary>
    public class RegionStrategy_Param : RenraNexObjectGHPersistentParam<GH_RegionStrategy>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegionStrategy_Param"/> class.
        /// </summary>
        public RegionStrategy_Param() : base("RegionStrategy", "Strategy", $"{nameof(RenraNex)} Region Strategy", "RenraNex", "00_Params")
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("737464ce-71d5-4905-93db-f0d03c5b4c41");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
