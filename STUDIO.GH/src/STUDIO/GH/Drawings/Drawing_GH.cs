/*
 * Wraps a DrawingBase as Grasshopper geometric data so that drawings can be previewed and
 * transformed on the canvas. Bounds are taken in world XY. Preview walks the drawing's bake
 * objects and draws curves, annotations and hatches with each group's attributes. Transforming
 * works on a duplicate, so the wrapped drawing is left unchanged.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Drawings;
using System;
using System.Drawing;

namespace STUDIO.GH.Drawings
{
    public class Drawing_GH : GH_GeometricGoo<DrawingBase>, IGH_PreviewData
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Drawing";

        public override string TypeDescription => "STUDIO Drawing";

        public BoundingBox ClippingBox
        {
            get
            {
                // A null drawing yields BoundingBox.Empty, so an unset item adds nothing to the
                // preview clipping.
                if (Value != null) return Value.GetBoundingBox(Plane.WorldXY);
                else return BoundingBox.Empty;
            }
        }

        public override BoundingBox Boundingbox => ClippingBox;

        public Drawing_GH()
        {
        }
        public Drawing_GH(DrawingBase drawing)
        {
            Value = drawing;
        }

        public override IGH_Goo Duplicate()
        {
            return new Drawing_GH(Value.Duplicate());
        }

        public override string ToString()
        {
            return Value?.ToString() ?? $"Null {TypeName}";
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            // The wire and mesh passes each draw the full drawing.
            Draw(args.Pipeline);
        }
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            Draw(args.Pipeline);
        }
        private void Draw(Rhino.Display.DisplayPipeline pipeline)
        {
            if (Value != null)
            {
                // Each bake object pairs a set of geometry with the attributes that give it its
                // color and plot weight.
                foreach (var objectsAttributes in Value.BakeObjects)
                {
                    Color c = objectsAttributes.Item2.ObjectColor;
                    foreach (var geometry in objectsAttributes.Item1)
                    {
                        // Only curves, annotations and hatches are drawn; geometry of any other
                        // type is skipped.
                        if (geometry is Curve curve)
                        {
                            // Plot weight becomes pixel thickness. A weight of 0.25 gives
                            // ceil((0.25 + 0.01) * 10) = 3, and a weight of 0 still gives 1.
                            pipeline.DrawCurve(curve, c, (int)Math.Ceiling((objectsAttributes.Item2.PlotWeight + 0.01) * 10));
                        }
                        else if (geometry is AnnotationBase)
                        {
                            AnnotationBase annotation = geometry as AnnotationBase;
                            pipeline.DrawAnnotation(annotation, c);
                        }
                        else if (geometry is Hatch)
                        {
                            // The hatch fill and boundary both use the object color.
                            pipeline.DrawHatch(geometry as Hatch, objectsAttributes.Item2.ObjectColor, objectsAttributes.Item2.ObjectColor);
                        }
                    }
                }
            }
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new Drawing_GH(Value.Duplicate());
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // The box comes from a transformed duplicate, so it is the world-XY bound of the moved
            // drawing.
            return Transform(xform).Boundingbox;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            Drawing_GH dg = (Drawing_GH)DuplicateGeometry();
            dg.Value.Transform(xform);
            return dg;
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            throw new NotSupportedException();
        }
    }
}
