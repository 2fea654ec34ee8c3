using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Persistent parameter for assemblies that also draws them in the viewport through the base
    /// class preview helpers.
    /// </summary>
    public class Assembly_Param : RenraNexObjectGHPersistentParam<GH_Assembly>, IGH_PreviewObject
    {
        public Assembly_Param() : base("Assembly", "A", "RenraNex Assembly", "RenraNex", "00_Params") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// This GUID identifies the parameter in saved definitions, so changing it breaks loading
        /// of existing files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("07c4ce8b-5cfa-4027-993d-90c5891068ea");
        public bool Hidden { get; set; }
        public bool IsPreviewCapable => true;
        /// <summary>
        /// Recomputed on every access rather than cached.
        /// </summary>
        public global::Rhino.Geometry.BoundingBox ClippingBox => Preview_ComputeClippingBox();

        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            Preview_DrawMeshes(args);
        }

        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            Preview_DrawWires(args);
        }

        protected override Bitmap Icon => Resources.RenraNexGHResources.RenraNex_Red;
    }
}
