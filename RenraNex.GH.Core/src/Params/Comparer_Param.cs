using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Item-access parameter for non-generic comparers, placed in the quarternary exposure group.
    /// </summary>
    public class Comparer_Param : GH_Param<GH_Comparer>
    {
        public Comparer_Param() : base("Comparer", "Comp", "Comparer", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// This GUID identifies the parameter in saved definitions and must stay unique and
        /// unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("55c9fd6f-6c28-4534-a5e8-e0df10e88bac");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
