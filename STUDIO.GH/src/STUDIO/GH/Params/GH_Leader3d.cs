/*
 * Makes a leader, made of pointer curves plus a text block, usable as previewable geometry in
 * Grasshopper. Its bounds come from the leader's box on the XY plane, converted to a Rhino box.
 * Transforms are applied to a duplicate, so the original goo is left unchanged, and the preview
 * draws only wires, in black.
 */
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.DocObjects;
using Rhino.Geometry;

using STUDIO.Core.Geometry;
using STUDIO.GH.Params.Base;

using STUDIO.RhinoCommon.Extensions;

using BoundingBox = Rhino.Geometry.BoundingBox;
using Transform = Rhino.Geometry.Transform;

namespace STUDIO.GH.Params
{
    public class GH_Leader3d: GH_SerializableGeometricGoo<Leader3d>, IGH_PreviewData
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Leader3d";

        public override string TypeDescription => "STUDIO Leader 3D";

        public BoundingBox ClippingBox => Value.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY).ToRhinoBox().BoundingBox;

        public override BoundingBox Boundingbox => ClippingBox;

        public GH_Leader3d() { }

        public GH_Leader3d(Leader3d leader) { Value = leader; }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            foreach (var curve in Value.BuildPointers().Select(p => p.ToRhinoCurve())) args.Pipeline.DrawCurve(curve, Color.Black);

            var text = Value.Text.ToRhinoTextEntity();
            args.Pipeline.DrawText(text, Color.Black);

            // The text's bounding rectangle is computed in 2D, lifted into 3D on the text's own
            // plane, and then drawn as a frame around the text.
            var textBounds = Value.Text.GetTextBounds().ToPolyline2d().To3d(Value.Text.Plane).ToRhinoCurve();
            args.Pipeline.DrawCurve(textBounds, Color.Black);
        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Leader3d(Value.Duplicate());
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // Gets the box by transforming a duplicate and reading its Boundingbox. The result is
            // the moved leader's box measured on XY, and Value itself is not modified.
            return Transform(xform).Boundingbox;
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return null;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            var newLeader = Value.Duplicate();
            newLeader.Transform(xform.ToStudioTransform());
            return new GH_Leader3d(newLeader);
        }
    }
}
