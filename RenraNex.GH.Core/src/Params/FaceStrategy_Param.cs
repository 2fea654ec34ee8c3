/*
 * Grasshopper parameter for face strategies, placed with the connection-type parameter in the
 * secondary group of the 00_Params panel.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class FaceStrategy_Param : RenraNexObjectGHPersistentParam<GH_FaceStrategy>
    {

        public FaceStrategy_Param() : base("FaceStrategy", "FS", "RenraNex Face Strategy", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Keep this GUID unchanged, because saved definitions resolve the parameter by it.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("5a84eada-90c3-4f1b-a285-b681e18c7d4d");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
