using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter used for defining member setups.
    /// </summary>
    public class MemberSetup_Param : GH_Param<GH_MemberSetup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberSetup_Param"/> class.
        /// </summary>
        public MemberSetup_Param() : base("Member Setup", "MS", "Member Setup", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("cc3bfadd-4d68-4a4b-97d3-7f681c7ad962");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
