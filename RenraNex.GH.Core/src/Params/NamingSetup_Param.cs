using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for defining naming schemes for members.
    /// </summary>
    public class NamingSetup_Param : GH_Param<GH_NamingSetup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NamingSetup_Param"/> class.
        /// </summary>
        public NamingSetup_Param() : base("Naming Setup", "NS", "RenraNex Member Naming Scheme Setup", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("a03f28a0-c7f3-4a43-b22f-09ea936c77ea");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
