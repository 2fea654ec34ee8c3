using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a parameter for RenraNex objects within the Grasshopper environment.
    /// </summary>
    public class RenraNexObject_Param : RenraNexObjectGHPersistentParam<GH_RenraNexObject>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenraNexObject_Param"/> class.
        /// </summary>
        public RenraNexObject_Param() : base("RenraNexObject", "SFO", $"{nameof(RenraNex)} Object", "RenraNex", "00_Params")
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("5fb57644-e60a-4804-85f4-df8c9f56ab82");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
