using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter that encapsulates a <see cref="GH_Recipe"/>.
    /// </summary>
    public class Recipe_Param : RenraNexObjectGHPersistentParam<GH_Recipe>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Recipe_Param"/> class.
        /// </summary>
        public Recipe_Param() : base("Recipe", "Recipe", $"{nameof(RenraNex)} Recipe", "RenraNex", "00_Params")
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("c74282ae-6c2d-4bb5-bbb7-ae5846c5642e");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
