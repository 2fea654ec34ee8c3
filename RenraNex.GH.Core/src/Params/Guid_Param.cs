using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Resources;
using System;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for handling GUIDs.
    /// </summary>
    public class Guid_Param : GH_Param<GH_Guid>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Guid_Param"/> class.
        /// </summary>
        public Guid_Param() : base("Guid", "ID", "GUID", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("5689d4b7-5a9c-4912-a9c0-71ee3ee638c9");
    }
}
