/*
 * Adds a Grasshopper parameter for GH_Ray values that previews them in viewports. It is listed
 * under STUDIO / Params with tertiary exposure. Drawing and the clipping box use GH_Param's
 * built-in preview helpers.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace RenraNex.GH.Core.Params
{
    public class Ray_Param : GH_Param<GH_Ray>, IGH_PreviewObject
    {

        public bool IsPreviewCapable { get; } = true;
        public Ray_Param()
          : base("Ray", "Ray", "Ray", "STUDIO", "Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        public override Guid ComponentGuid => new Guid("fe2f2153-1c12-40cf-82aa-3075ed153e67");

        /// <summary>
        /// A plain flag with no logic of its own; Grasshopper's preview toggle sets it.
        /// </summary>
        public bool Hidden { get; set; } = false;
        /// <summary>
        /// Recomputed from the current data on every access.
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

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    }
}
