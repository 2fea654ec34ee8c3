/*
 * Wraps a Leader3d as serializable geometric goo that previews in the Rhino viewport: wires mode
 * draws each pointer curve, the text entity and its bounding rectangle in black. Bounds come from
 * the leader's XY-plane box converted to Rhino. Transforms act on a duplicate, so the original
 * wrapper is left unchanged.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Rhino.Geometry;


namespace RenraNex.GH.Core.Params
{
    public class GH_Leader3d: GH_SerializableGeometricGoo<Leader3d>, IGH_PreviewData
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Leader3d";
        public override string TypeDescription => "STUDIO Leader 3D";

        /// <summary>
        /// Both the clipping box and Boundingbox use the leader's extent measured in the world XY
        /// plane, converted through a Rhino box.
        /// </summary>
        public global::Rhino.Geometry.BoundingBox ClippingBox => Value.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY).ToRhinoBox().BoundingBox;

        public override global::Rhino.Geometry.BoundingBox Boundingbox => ClippingBox;

        public GH_Leader3d() { }

        public GH_Leader3d(Leader3d leader)
        {
            base.Value = leader;
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {

        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            foreach (global::Rhino.Geometry.Curve curve in Value.BuildPointers().Select(p => p.ToRhinoCurve()))
                args.Pipeline.DrawCurve(curve, System.Drawing.Color.Black);

            TextEntity tx = Value.Text.ToRhinoTextEntity();

            args.Pipeline.DrawText(tx, System.Drawing.Color.Black);

            // The text's 2D bounds are lifted into 3D with the text's own plane, so the outline
            // follows rotated or tilted text.
            global::Rhino.Geometry.Curve textBounds = Value.Text.GetTextBounds().ToPolyline2d().To3d(Value.Text.Plane).ToRhinoCurve();

            args.Pipeline.DrawCurve(textBounds, System.Drawing.Color.Black);

        }

        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Leader3d(Value.Duplicate());
        }

        public override global::Rhino.Geometry.BoundingBox GetBoundingBox(global::Rhino.Geometry.Transform xform)
        {
            // Measures a transformed copy, so asking for a box never moves this leader.
            return Transform(xform).Boundingbox;
        }

        public override IGH_GeometricGoo Morph(global::Rhino.Geometry.SpaceMorph xmorph)
        {
            throw new NotImplementedException();
        }

        public override IGH_GeometricGoo Transform(global::Rhino.Geometry.Transform xform)
        {
            Leader3d newLeader = Value.Duplicate();
            newLeader.Transform(xform.ToStudioTransform());
            return new GH_Leader3d(newLeader);
        }
    }
}
