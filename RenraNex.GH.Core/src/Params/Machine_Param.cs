using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for handling machines.
    /// </summary>
    public class Machine_Param : RenraNexObjectGHPersistentParam<GH_Machine>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Machine_Param"/> class.
        /// </summary>
        public Machine_Param() : base("Machine", "M", $"{nameof(RenraNex)} Machine", "RenraNex", "00_Params")
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("c5dcfd9f-5a52-4f0d-85d6-714871ce9cfe");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
