/*
 * Grasshopper param for GH_PSub items, in the tertiary palette section with no icon. It previews
 * its items through GH_Param's built-in helpers.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Params.Base;
using System;
using System.ComponentModel.Design;

namespace STUDIO.GH.Params
{
    public class PSub_Param : GH_Param<GH_PSub>, IGH_PreviewObject
    {
        /// <summary>
        /// Always reports preview support, so Grasshopper calls the draw methods.
        /// </summary>
        public bool IsPreviewCapable { get; } = true;
        public PSub_Param() : base("PSub", "PSub", "Planar Subdivision", "STUDIO", "Params", GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.tertiary; }
        public override Guid ComponentGuid { get => new Guid("88a0e1c7-a417-4806-b20b-46602e64be55"); }

        /// <summary>
        /// Hidden is a plain auto-property; nothing in this class saves it.
        /// </summary>
        public bool Hidden { get; set; }
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();
        public void DrawViewportMeshes(IGH_PreviewArgs args) => Preview_DrawMeshes(args);
        public void DrawViewportWires(IGH_PreviewArgs args) => Preview_DrawWires(args);
        protected override System.Drawing.Bitmap Icon => null;
    }
}
