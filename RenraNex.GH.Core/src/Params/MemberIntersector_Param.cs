using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a parameter for member intersectors within the GHA in Grasshopper.
    /// </summary>
    public class MemberIntersector_Param : GH_Param<GH_MemberIntersector>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberIntersector_Param"/> class.
        /// </summary>
        public MemberIntersector_Param() : base("Member Intersector", "MemInt", "Member Intersector", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("796eca1d-51c2-4187-8194-b71a977b99f6");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
