using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents parameters for managing member types within Grasshopper.
    /// </summary>
    public class MemberType_Param : RenraNexObjectGHPersistentParam<GH_MemberType>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberType_Param"/> class.
        /// </summary>
        public MemberType_Param() : base("MemberType", "MT", $"{nameof(RenraNex)} Member Type", "RenraNex", "00_Params")
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("fa365d34-cfc7-48e3-8e9e-c8e38aeb154c");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
