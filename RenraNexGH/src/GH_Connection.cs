/*
 * Grasshopper goo for a Connection, previewed as one red point in the wire pass. The constructor
 * stores a duplicate of the connection and caches its intersection point as a Rhino point. When
 * the connection has no intersection point, the cached point keeps its default value, the origin,
 * and is drawn there.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Connections;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;

namespace RenraNexGH
{
    public class GH_Connection : GH_RenraNexObjectGoo<Connection>, IGH_PreviewData
    {
        private Point3d ConnectionPoint;

        public GH_Connection() : base() { }

        public GH_Connection(Connection connection) : base() 
        {
            Value = connection.Duplicate();

            if (!(connection.IntersectionPoint is null))
            {
                ConnectionPoint = connection.IntersectionPoint.ToPoint3d();
            }
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "Connection";

        public override string TypeDescription => "RenraNex Connection";

        /// <summary>
        /// Passing Value through the constructor duplicates the connection again and recomputes the
        /// cached point.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_Connection(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// An empty box adds nothing to the viewport clipping extents.
        /// </summary>
        public BoundingBox ClippingBox => new BoundingBox();

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            args.Pipeline.DrawPoint(ConnectionPoint, Color.Red);
        }
    }
}
