/*
 * Goo wrapper that gives a connection a place in Grasshopper's geometry pipeline. Its bounding box
 * comes from the connection's box measured in the world XY plane. Its only preview is a red point
 * at the connection's intersection point, captured once in the constructor. Transform works on a
 * duplicate that keeps the source's Context.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Connections;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class GH_Connection : GH_RenraNexObjectGeometricGoo<Connection>, IGH_PreviewData
    {
        /// <summary>
        /// Set only by the connection constructor. When the connection has no intersection point,
        /// the field keeps its default value.
        /// </summary>
        private Point3d ConnectionPoint;

        public override BoundingBox Boundingbox
        {
            get
            {
                var box = Value.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY).ToRhinoBox();
                return box.BoundingBox;
            }
        }

        public GH_Connection() { }

        public GH_Connection(Connection connection)
        {
            Value = connection;
            if (connection.IntersectionPoint != null)
                ConnectionPoint = connection.IntersectionPoint.ToRhinoPoint3d();
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "Connection";
        public override string TypeDescription => "RenraNex Connection";

        public override IGH_Goo Duplicate()
        {
            return new GH_Connection(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public BoundingBox ClippingBox => new BoundingBox();

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {

        }
        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            args.Pipeline.DrawPoint(ConnectionPoint, System.Drawing.Color.Red);

        }
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_Connection(Value);
        }

        public override BoundingBox GetBoundingBox(Transform xform)
        {
            // Transforms the already aligned box. RhinoCommon's BoundingBox.Transform refits an
            // axis-aligned box around the moved corners, so a rotation can enlarge it.
            var boundingBox = Value.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY).ToRhinoBox().BoundingBox;
            boundingBox.Transform(xform);
            return boundingBox;
        }

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            var connection = Value.Duplicate();
            // Context is carried across explicitly so that the moved connection stays tied to the
            // same context.
            connection.Context = Value.Context;

            connection.Transform(xform.ToStudioTransform());
            return new GH_Connection(connection);
        }

        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return null;
        }
    }
}
