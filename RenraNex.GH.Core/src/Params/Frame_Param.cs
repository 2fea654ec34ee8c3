/*
 * Grasshopper parameter that holds frames and takes part in viewport preview. Drawing and clipping
 * both go through the GH_Param preview helpers, which work over the items the parameter currently
 * holds.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{

    public class Frame_Param : RenraNexObjectGHPersistentParam<GH_Frame>, IGH_PreviewObject
    {
       public Frame_Param() : base("Frame", "F", "RenraNex Frame Assembly", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public override System.Guid ComponentGuid => new System.Guid("0c1a3ea5-4143-4a9a-9c3e-480371c3903f");

        public bool Hidden { get; set; }
        public bool IsPreviewCapable => true;
        /// <summary>
        /// Recomputed from the held items on every read, so the viewport clipping range follows the
        /// current data.
        /// </summary>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            Preview_DrawMeshes(args);
        }

        public void DrawViewportWires(IGH_PreviewArgs args)
        {
             Preview_DrawWires(args);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
