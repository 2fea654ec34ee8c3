using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a GHA parameter for defining kit initializers.
    /// </summary>
    public class KitInitializer_Param : GH_Param<GH_KitInitializer>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KitInitializer_Param"/> class.
        /// </summary>
        public KitInitializer_Param() : base("Kit Initializer", "KI", "Kit Initializer", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("010c68fc-8f74-4ab6-b80d-278d72740bc1");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
