using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Adds a Grasshopper parameter for GH_PSub values that previews them in viewports. It is
    /// listed under STUDIO / Params with tertiary exposure. Drawing and the clipping box use
    /// GH_Param's built-in preview helpers.
    /// </summary>
    public class PSub_Param : GH_Param<GH_PSub>, IGH_PreviewObject
    {

        public bool IsPreviewCapable { get; } = true;
        public PSub_Param()
          : base("PSub", "PSub", "Planar Subdivision", "STUDIO", "Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        public override Guid ComponentGuid => new Guid("88a0e1c7-a417-4806-b20b-46602e64be55");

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
