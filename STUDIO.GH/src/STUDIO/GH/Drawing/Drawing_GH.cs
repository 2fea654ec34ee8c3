/*
 * Wraps a DrawingBase so Grasshopper can pass it between components, preview it in viewports and
 * transform it. Previews walk the drawing's BakeObjects and draw each piece with the colour and
 * plot weight from its attributes. Bounding boxes are measured against the world XY plane.
 * Transforms are applied to a duplicate, so the wrapped drawing is left as it was.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace STUDIO.GH.Drawing
{
    public class Drawing_GH : GH_GeometricGoo<DrawingBase>, IGH_PreviewData
    {
        public override bool IsValid
        {
            get { return Value != null; }
        }

        public override string TypeName
        {
            get { return "Drawing"; }
        }

        public override string TypeDescription
        {
            get { return "STUDIO Drawing"; }
        }

        /// <summary>
        /// Returns BoundingBox.Empty when there is no drawing, so preview clipping still gets a
        /// box.
        /// </summary>
        public BoundingBox ClippingBox
        {
            get
            {
                if (Value != null)
                {
                    return Value.GetBoundingBox(Plane.WorldXY);
                }

                return BoundingBox.Empty;
            }
        }

        public override BoundingBox Boundingbox
        {
            get { return ClippingBox; }
        }

        public Drawing_GH() : base() { }

        public Drawing_GH(DrawingBase drawing) : base()
        {
            Value = drawing;
        }

        public override IGH_Goo Duplicate()
        {
            return new Drawing_GH(Value.Duplicate());
        }

        public override string ToString()
        {
            if (Value == null)
            {
                return "Null " + this.TypeName;
            }

            return Value.ToString();
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            Draw(args.Pipeline);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            Draw(args.Pipeline);
        }

        private void Draw(DisplayPipeline pipeline)
        {
            if (Value != null)
            {
                // Each tuple pairs a group of geometry with one set of attributes, and that set
                // supplies the colour and weight for the whole group.
                foreach (Tuple<IEnumerable<GeometryBase>, ObjectAttributes> item in Value.BakeObjects)
                {
                    Color displayColor = item.Item2.ObjectColor;

                    foreach(GeometryBase geometryBase in item.Item1)
                    {
                        // Only curves, annotations and hatches are drawn; any other geometry type
                        // in a group gives no preview.
                        if (geometryBase is Curve)
                        {
                            // Curve width in pixels comes from plot weight: a weight of 0.25 gives
                            // (0.26 * 10) = 2.6, rounded up to 3, and a weight of 0 gives 0.1,
                            // rounded up to 1.
                            pipeline.DrawCurve((Curve)geometryBase, displayColor, (int)Math.Ceiling((item.Item2.PlotWeight + 0.01) * 10));
                        }
                        else if(geometryBase is AnnotationBase)
                        {
                            AnnotationBase annotationBase = geometryBase as AnnotationBase;
                            pipeline.DrawAnnotation(annotationBase, displayColor);
                        }
                        else if(geometryBase is Hatch)
                        {
                            // The object colour is used for both the hatch fill and its boundary.
                            pipeline.DrawHatch(geometryBase as Hatch, item.Item2.ObjectColor, item.Item2.ObjectColor);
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
            // A full transformed copy is built and its box is read, so the box fits the moved
            // geometry rather than a transformed box.
            return Transform(xform).Boundingbox;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            Drawing_GH copy = (Drawing_GH)DuplicateGeometry();
            // The transform is applied to the value that DuplicateGeometry produced through
            // Value.Duplicate, not to this wrapper's Value.
            copy.Value.Transform(xform);
            return copy;
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            throw new NotSupportedException();
        }
    }
}
