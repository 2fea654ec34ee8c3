/*
 * Grasshopper goo for a 2D ray together with the Rhino plane it lies on. For bounding boxes and
 * drawing, the ray is converted to a Line2d, mapped into 3D through Plane3d and turned into a
 * Rhino line. Shaded and wire previews share one Draw routine and differ only in the colour
 * source.
 */
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Display;
using Rhino.Geometry;

using RenraNex.GH.Core.Params.Utilities;

using STUDIO.RhinoCommon.Extensions;

using Line2d = STUDIO.Core.Geometry.Line2d;
using Ray2d = STUDIO.Core.Geometry.Ray2d;


namespace RenraNex.GH.Core.Params
{
    public class GH_Ray : GH_Goo<Ray2d>, IGH_PreviewData
    {
        public Plane Plane3d { get; set; }

        public GH_Ray() { }

        public GH_Ray(Ray2d ray, Plane plane3d)
        {
            Value = ray;
            Plane3d = plane3d;
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "Ray";

        public override string TypeDescription => "Ray";

        /// <summary>
        /// The box spans the line produced by the Ray2d-to-Line2d conversion, the same segment that
        /// Draw shows.
        /// </summary>
        public BoundingBox ClippingBox => ((Line2d)Value).To3d(Plane3d.ToStudioPlane()).ToRhinoLine().BoundingBox;

        /// <summary>
        /// Shaded preview reuses the wire drawing, coloured with the material's diffuse colour.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args) => Draw(args.Pipeline, args.Material.Diffuse);

        public void DrawViewportWires(GH_PreviewWireArgs args) => Draw(args.Pipeline, args.Color);

        private void Draw(DisplayPipeline pipeline, Color color)
        {
            if (Value == null)
            {
                return;
            }

            Line line = ((Line2d)Value).To3d(Plane3d.ToStudioPlane()).ToRhinoLine();

            // The start point is marked separately, so the ray origin stays visible alongside the
            // arrow.
            pipeline.DrawPoint(line.From, color);

            pipeline.DrawArrow(line, color);
        }

        public override IGH_Goo Duplicate() => new GH_Ray(Value.Duplicate(), Plane3d.Clone());

        public override string ToString() => Value.ToString();
    }
}
