/*
 * Wraps a RhinoDrawing for Grasshopper and hands drawing and baking to the drawing's own Display
 * and Bake methods. Duplicate and DuplicateGeometry put the same drawing reference into a new
 * wrapper. Only Transform works on a duplicate of the drawing. The bounding box is measured on the
 * world XY plane, and for GetBoundingBox that box is then transformed.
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

namespace STUDIO.GH.Drawing
{
    public class GH_RhinoDrawing : GH_GeometricGoo<RhinoDrawing>, IGH_PreviewData, IGH_BakeAwareData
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

        public BoundingBox ClippingBox
        {
            get { return Value.GetBoundingBox(Plane.WorldXY); }
        }

        public override BoundingBox Boundingbox
        {
            get { return Value.GetBoundingBox(Plane.WorldXY); }
        }

        public GH_RhinoDrawing() : base() { }

        public GH_RhinoDrawing(RhinoDrawing drawing) : base()
        {
            Value = drawing;
        }

        public override IGH_Goo Duplicate()
        {
            // The new wrapper holds the same RhinoDrawing object, so changes made through either
            // wrapper reach both.
            return new GH_RhinoDrawing(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            Value.Display(args.Pipeline);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            Value.Display(args.Pipeline);
        }

        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid guid)
        {
            guid = Guid.Empty;
            // Without a document or a drawing, baking is refused. The guid stays Guid.Empty on
            // this path and on success alike.
            if (doc == null || Value == null)
            {
                return false;
            }

            // Bake takes no arguments here, so the doc and att passed in do not decide where or
            // how objects are added.
            Value.Bake();

            return true;
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_RhinoDrawing(Value);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // The axis-aligned box is transformed by its corners, so after a rotation the result
            // can be larger than a box measured on the rotated geometry.
            BoundingBox boundingBox = Value.GetBoundingBox(Plane.WorldXY);
            boundingBox.Transform(xform);
            return boundingBox;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            RhinoDrawing dup = Value.Duplicate();
            dup.Transform(xform);
            return new GH_RhinoDrawing(dup);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            throw new NotSupportedException();
        }
    }
}
