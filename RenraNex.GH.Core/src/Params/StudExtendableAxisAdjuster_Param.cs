/*
 * Item-access Grasshopper parameter that carries stud extendable axis adjuster goo, placed in the
 * quarternary panel of the params subcategory.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Derives straight from GH_Param, so it keeps no persistent data and has no referencing menu
    /// logic of its own.
    /// </summary>
    public class StudExtendableAxisAdjuster_Param : GH_Param<GH_StudExtendableAxisAdjuster>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StudExtendableAxisAdjuster_Param"/> class.
        /// </summary>
        public StudExtendableAxisAdjuster_Param() : base("Stud Extendable Axis Adjuster", "StudEx", "Stud Extendable Axis Adjuster", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("5ceaeb77-c2cc-4b62-8a62-4ffa774224b6");

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
