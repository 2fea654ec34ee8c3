/*
 * Wraps a 2D ray together with the Rhino plane it lives on so Grasshopper can store and preview
 * it. Both preview passes route into Draw, which maps the ray through Plane3d into a 3D line and
 * draws a point at its start plus an arrow along it.
 */
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;
using PlaneStudio = STUDIO.Core.Geometry.Plane;
using Plane = Rhino.Geometry.Plane;
using BoundingBox = Rhino.Geometry.BoundingBox;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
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

        #region Members
        public override bool IsValid => Value != null;
        public override string TypeName => "Ray";
        public override string TypeDescription => "Ray";
        /// <summary>
        /// Box of the same 3D line that Draw shows.
        /// </summary>
        public BoundingBox ClippingBox => Value.To3d(Plane3d.ToStudioPlane()).ToRhinoLine().BoundingBox;

        /// <summary>
        /// The shaded pass draws in the material's diffuse colour and the wire pass in args.Color;
        /// both produce the same point and arrow.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            Draw(args.Pipeline, args.Material.Diffuse);
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            Draw(args.Pipeline, args.Color);
        }

        private void Draw(DisplayPipeline pipeline, Color color)
        {
            if (Value == null)
                return;

            var line = Value.To3d(Plane3d.ToStudioPlane()).ToRhinoLine();
            pipeline.DrawPoint(line.From, color);
            pipeline.DrawArrow(line, color);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Copies the ray through its own Duplicate and copies the plane.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_Ray(Value.Duplicate(), Plane3d.Clone());

        public override string ToString() => Value.ToString();
        #endregion
    }
}
