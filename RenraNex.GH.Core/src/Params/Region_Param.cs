/*
 * Region parameter that stores region goo and blocks referencing prompts through its base class.
 * It previews the stored regions in the viewport by handing both the drawing and the clipping-box
 * work to Grasshopper's own preview helpers.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class Region_Param : RenraNexObjectGHPersistentParam<GH_Region>, IGH_PreviewObject
    {
        public Region_Param() : base("Region", "R", $"{nameof(RenraNex)} Region", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public override Guid ComponentGuid => new Guid("e48ae846-7a26-46f8-9def-b30b35231f58");

        public bool Hidden { get; set; }

        public bool IsPreviewCapable => true;

        /// <summary>
        /// Recomputed from the current data on every read, so it follows any change in the stored
        /// regions.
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

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

    }
}
