using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a GHA parameter that encapsulates a member table column.
    /// </summary>
    public class MemberTableColumn_Param : GH_Param<GH_MemberTableColumn>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberTableColumn_Param"/> class.
        /// </summary>
        public MemberTableColumn_Param() : base("Member Table Column", "Col", "Member Table Column", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("a3f465c3-5ff8-491c-93eb-573d500ca749");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
