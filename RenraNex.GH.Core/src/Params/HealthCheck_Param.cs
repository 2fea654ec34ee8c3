using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a GHA parameter that is used to define health checks within the system.
    /// </summary>
    public class HealthCheck_Param : GH_Param<GH_HealthCheck>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HealthCheck_Param"/> class.
        /// </summary>
        public HealthCheck_Param() : base("HealthCheck", "QC", "HealthCheck", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("526a794c-aab5-467d-ad25-7e14402ace8a");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
