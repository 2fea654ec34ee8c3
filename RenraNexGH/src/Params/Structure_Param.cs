/*
 * Grasshopper parameter for RenraNex structures that holds GH_Structure goo, supports viewport
 * preview and inherits the base class's disabled manual prompts.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Parameters;
using RenraNex.Structures;
using System;
using System.Drawing;

namespace RenraNexGH.Params
{
    public class Structure_Param
        : RenraNexObjectGHPersistentParam<GH_Structure>
        , IGH_PreviewObject
    {
        public Structure_Param()
            : base("Structure", "S", "RenraNex Structure", "RenraNex", "00_Params")
        { }

        #region Override

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public override Guid ComponentGuid => new Guid("608f3eb1-968f-460f-bc2b-d7c5dee7d1df");

        public bool Hidden { get; set; }

        /// <summary>
        /// Preview is always offered, and the clipping box and the mesh and wire drawing are
        /// delegated to the inherited Preview_ helpers.
        /// </summary>
        public bool IsPreviewCapable => true;

        /// <summary>
        /// ClippingBox is recomputed on every read rather than cached.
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

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        #endregion
    }

}
