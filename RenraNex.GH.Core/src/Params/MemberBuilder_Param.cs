/*
 * Registers an item-access Grasshopper parameter for member builder values, shown under the
 * RenraNex tab in 00_Params.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Core.Params
{
    public class MemberBuilder_Param : GH_Param<GH_MemberBuilder>
    {
        public MemberBuilder_Param() : base("MemberBuilder", "MBld", "MemberBuilder", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Saved definitions refer to the parameter by this GUID, so it must stay fixed.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("cc3bfadd-4d68-4a4b-97d3-7f681c7ad962");

        protected override System.Drawing.Bitmap Icon => Resources.RenraNexGHResources.RenraNex_Red;
    }
}
