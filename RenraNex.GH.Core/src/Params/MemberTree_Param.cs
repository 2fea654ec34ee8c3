using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for member trees.
    /// </summary>
    public class MemberTree_Param : GH_Param<GH_MemberTree>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberTree_Param"/> class.
        /// </summary>
        public MemberTree_Param() : base("MemberTree", "MTree", "Member Tree", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("b5b3c4be-f6d7-4720-9c67-b32e5b439e20");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
