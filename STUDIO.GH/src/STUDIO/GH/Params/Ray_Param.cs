/*
 * Grasshopper param for GH_Ray items, in the tertiary palette section with no icon. It previews
 * its items through GH_Param's built-in helpers.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Params.Base;
using System;
using System.ComponentModel.Design;

namespace STUDIO.GH.Params
{
    public class Ray_Param : GH_Param<GH_Ray>, IGH_PreviewObject
    {
        /// <summary>
        /// Always reports preview support, so Grasshopper calls the draw methods.
        /// </summary>
        public bool IsPreviewCapable { get; } = true;
        public Ray_Param() : base("Ray", "Ray", "Ray", "STUDIO", "Params", GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure { get => GH_Exposure.tertiary; }
        public override Guid ComponentGuid { get => new Guid("fe2f2153-1c12-40cf-82aa-3075ed153e67"); }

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
