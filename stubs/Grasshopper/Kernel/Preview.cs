// Stand-in for Grasshopper (Grasshopper is not available here): preview and bake contracts (there is no viewport here).
using System.Drawing;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_PreviewArgs
    {
        DisplayPipeline Display { get; }
        Color WireColour { get; }
        DisplayMaterial ShadeMaterial { get; }
    }

    public interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
        bool IsPreviewCapable { get; }
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(IGH_PreviewArgs args);
        void DrawViewportMeshes(IGH_PreviewArgs args);
    }

    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }

    public interface IGH_BakeAwareData
    {
        bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid);
    }

    public interface IGH_BakeAwareObject
    {
        bool IsBakeCapable { get; }
        void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids);
        void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids);
    }

    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(DisplayPipeline pipeline, Color color, int thickness)
        {
            Pipeline = pipeline; Color = color; Thickness = thickness;
        }
        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    public class GH_PreviewMeshArgs
    {
        public GH_PreviewMeshArgs(DisplayPipeline pipeline, DisplayMaterial material)
        {
            Pipeline = pipeline; Material = material;
        }
        public DisplayPipeline Pipeline { get; }
        public DisplayMaterial Material { get; }
    }

    public abstract partial class GH_Param<T>
    {
        /// <summary>Asks every previewable item to draw its wires.</summary>
        protected void Preview_DrawWires(IGH_PreviewArgs args)
        {
            // This stub always draws wires in WireColour at a thickness of 1. Grasshopper's
            // preview args also carry a selected wire colour and a default curve thickness.
            var wireArgs = new GH_PreviewWireArgs(args.Display, args.WireColour, 1);
            foreach (var item in m_data.OfType<IGH_PreviewData>()) item.DrawViewportWires(wireArgs);
        }

        /// <summary>Asks every previewable item to draw its shaded meshes.</summary>
        protected void Preview_DrawMeshes(IGH_PreviewArgs args)
        {
            var meshArgs = new GH_PreviewMeshArgs(args.Display, args.ShadeMaterial);
            foreach (var item in m_data.OfType<IGH_PreviewData>()) item.DrawViewportMeshes(meshArgs);
        }

        /// <summary>The union of the items' clipping boxes (geometry uses its bounding box).</summary>
        protected BoundingBox Preview_ComputeClippingBox()
        {
            var box = BoundingBox.Empty;
            foreach (var item in m_data)
            {
                if (item is IGH_PreviewData preview) box.Union(preview.ClippingBox);
                else if (item is IGH_GeometricGoo geometry) box.Union(geometry.Boundingbox);
            }
            return box;
        }
    }
}
