using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a parameter for handling opening setups.
    /// </summary>
    public class OpeningSetup_Param : GH_Param<GH_OpeningSetup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpeningSetup_Param"/> class.
        /// </summary>
        public OpeningSetup_Param() : base("OpeningSetup", "OSetup", "OpeningSetup", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("728ae443-a19a-42af-bc44-b022a9886497");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
