/*
 * Wraps a DrawingBase as Grasshopper data so it can pass between components and preview in Rhino
 * viewports. Preview reads the drawing's BakeObjects, where each entry pairs a geometry list
 * (Item1) with attributes (Item2). The clipping box is the union of every geometry's bounding box.
 * Both wire and mesh preview passes go through one Draw routine, which picks a display call by
 * geometry type. A null value counts as invalid and draws nothing.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.RhinoCommon.Drawing;
using Rhino.Geometry;

namespace STUDIO.GH.Core.Drawing
{
    public class Drawing_GH : GH_Goo<DrawingBase>, IGH_PreviewData
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Drawing";

        public override string TypeDescription => "STUDIO Drawing";

        public Drawing_GH() { }

        public Drawing_GH(DrawingBase drawing)
        {
            Value = drawing;
        }

        public override IGH_Goo Duplicate()
        {
            // The new wrapper is built from the same Value, and no copy of the drawing is made
            // here.
            return new Drawing_GH(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public BoundingBox ClippingBox
        {
            get
            {
                if (Value is null) return default(BoundingBox);

                var bbox = new BoundingBox();
                foreach(var bakeObj in Value.BakeObjects)
                {
                    foreach(var geo in bakeObj.Item1)
                    {
                        // Passing true asks for an accurate box rather than a quick estimate.
                        bbox.Union(geo.GetBoundingBox(true));
                    }
                }

                return bbox;
            }
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            Draw(args.Pipeline);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            Draw(args.Pipeline);
        }

        private void Draw(Rhino.Display.DisplayPipeline pipeline)
        {
            if (Value is null) return;

            foreach (var bakeObj in Value.BakeObjects)
            {
                // The object color from the attributes is used for curves, annotations and hatches
                // alike.
                var objColor = bakeObj.Item2.ObjectColor;

                foreach(var geo in bakeObj.Item1)
                {
                    // Geometry that is not a curve, annotation or hatch is skipped and not
                    // previewed.
                    if(geo is Rhino.Geometry.Curve)
                    {
                        // Pixel thickness is the ceiling of (PlotWeight + 0.01) * 10, so
                        // PlotWeight 0.25 gives 2.6, which rounds up to 3, and PlotWeight 0 still
                        // draws at 1 pixel.
                        pipeline.DrawCurve((Rhino.Geometry.Curve)geo, objColor, (int)Math.Ceiling((bakeObj.Item2.PlotWeight + 0.01) * 10));
                    }
                    else if (geo is AnnotationBase) 
                    {
                        var textGeo = geo as AnnotationBase;
                        pipeline.DrawAnnotation(textGeo, objColor);
                    }
                    else if(geo is Hatch)
                    {
                        // The hatch fill and its boundary both use the object color.
                        pipeline.DrawHatch(geo as Hatch, bakeObj.Item2.ObjectColor, bakeObj.Item2.ObjectColor);
                    }
                }
            }
        }
    }
}
