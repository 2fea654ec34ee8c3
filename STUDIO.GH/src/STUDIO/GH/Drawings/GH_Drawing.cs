/*
 * Carries a Drawing together with the plane it sits on and a RhinoDrawing rendered from it.
 * Preview, bounds, transforms and baking all act on that RhinoDrawing. The public constructor
 * renders the drawing in world XY and moves the result onto the plane. Transforms move the
 * rendered copy and the plane but leave the Drawing value as it is.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Drawings;
using STUDIO.RhinoCommon.Drawings;
using System;

namespace STUDIO.GH.Drawings
{
    public class GH_Drawing : GH_GeometricGoo<Drawing>, IGH_PreviewData, IGH_BakeAwareData
    {
        public RhinoDrawing RhinoDrawing { get; }
        public Plane DrawingPlane { get; }
        public override bool IsValid => Value != null;
        public override string TypeName => "Drawing";

        public override string TypeDescription => "STUDIO Drawing";

        public BoundingBox ClippingBox => RhinoDrawing.GetBoundingBox(Plane.WorldXY);

        public override BoundingBox Boundingbox => RhinoDrawing.GetBoundingBox(Plane.WorldXY);

        public GH_Drawing()
        {
        }
        public GH_Drawing(Drawing drawing, Plane embedding)
        {
            Value = drawing;
            DrawingPlane = embedding;
            // Rendering happens in world XY, and a plane-to-plane transform then places the
            // result. With the embedding at origin (10,0,0) and world-aligned axes, a rendered
            // point at (1,0,0) lands at (11,0,0).
            RhinoDrawing rd = RhinoDrawingRenderer.Render(drawing);
            Transform xform = Rhino.Geometry.Transform.PlaneToPlane(Plane.WorldXY, embedding);
            rd.Transform(xform);
            RhinoDrawing = rd;
        }

        /// <summary>
        /// Used by Duplicate and Transform to pass in an already placed RhinoDrawing without
        /// rendering it again.
        /// </summary>
        private GH_Drawing(Drawing drawing, Plane embedding, RhinoDrawing rhinoDrawing)
        {
            Value = drawing;
            DrawingPlane = embedding;
            RhinoDrawing = rhinoDrawing;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_Drawing(Value.Duplicate(), DrawingPlane.Clone(), RhinoDrawing.Duplicate());
        }

        public override string ToString() => Value.ToString();

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            RhinoDrawing.Display(args.Pipeline);
        }
        /// <summary>
        /// Meshes are not drawn; all preview happens in the wire pass.
        /// </summary>
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
        }

        public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid guid)
        {
            // No object id is reported, so the out guid stays empty even when the bake succeeds.
            guid = Guid.Empty;
            if (doc == null || Value == null) return false;

            RhinoDrawing.Bake(att);
            return true;
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return (IGH_GeometricGoo)Duplicate();
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // The existing world box is transformed instead of the geometry. Under rotation, the
            // result can be larger than a tight box around the moved geometry.
            BoundingBox bb = RhinoDrawing.GetBoundingBox(Plane.WorldXY);
            bb.Transform(xform);
            return bb;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            RhinoDrawing rd = RhinoDrawing.Duplicate();
            rd.Transform(xform);
            Plane plane = DrawingPlane.Clone();
            plane.Transform(xform);
            return new GH_Drawing(Value, plane, rd);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            throw new NotSupportedException();
        }
    }
}
