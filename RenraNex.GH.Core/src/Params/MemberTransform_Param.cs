using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a parameter for transforming members.
    /// </summary>
    public class MemberTransform_Param : GH_Param<GH_MemberTransform>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberTransform_Param"/> class.
        /// </summary>
        public MemberTransform_Param() : base("Member Transform", "MX", "Member Transform", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("7c33e505-94a9-427c-b7a1-bc81c616781a");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
