/*
 * Grasshopper parameter that holds connections and draws them in the Rhino viewport. Its mesh and
 * wire preview calls go to the standard GH_Param helpers, which visit each stored item that
 * supports preview.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class Connection_Param : RenraNexObjectGHPersistentParam<GH_Connection>, IGH_PreviewObject
    {
        public bool IsPreviewCapable { get; } = true;

        public Connection_Param() : base("Connection", "C", "RenraNex Connection", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Saved definitions find this parameter by this GUID, so changing it orphans existing
        /// instances.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("9e9b7d91-9ec4-4bfd-b4ab-a6ab76f7a6e3");

        public bool Hidden { get; set; }
        public BoundingBox ClippingBox { get; }

        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            base.Preview_DrawMeshes(args);
        }

        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.Preview_DrawWires(args);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
