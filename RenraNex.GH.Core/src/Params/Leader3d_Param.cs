/*
 * Adds a Grasshopper parameter for GH_Leader3d values that also draws them in Rhino viewports. It
 * is listed under STUDIO / Params with tertiary exposure. Mesh drawing, wire drawing and the
 * clipping box all use GH_Param's built-in preview helpers.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GUI.Data;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class Leader3d_Param : GH_Param<GH_Leader3d>, IGH_PreviewObject
    {

        public bool IsPreviewCapable { get; } = true;
        public Leader3d_Param()
          : base("Leader", "Leader", "STUDIO Leader", "STUDIO", "Params", GH_ParamAccess.item) { }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.tertiary;

        public override Guid ComponentGuid => new Guid("161656f6-dc2e-4c3b-88cb-3b6890e2094a");

        /// <summary>
        /// A plain flag with no logic of its own; Grasshopper's preview toggle sets it.
        /// </summary>
        public bool Hidden { get; set; } = false;
        /// <summary>
        /// Recomputed from the current data on every access; nothing is cached.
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

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    }
}
