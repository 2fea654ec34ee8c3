/*
 * Wraps a Connection as Grasshopper data and previews it as one red point at its intersection
 * point. It has no mesh preview.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;

namespace RenraNexGH.Params
{
    public class Connection_GH : GH_Goo<Connection>, IGH_PreviewData
    {
        private Rhino.Geometry.Point3d ConnectionPoint;

        public Connection_GH() { }

        public Connection_GH(Connection connection)
        {
            // The goo holds what connection.Duplicate() returns. Duplicate() on the goo also goes
            // through this constructor, so it makes that call again.
            Value = connection.Duplicate();

            // Without an intersection point the field keeps Point3d's default of (0,0,0), and that
            // is the point drawn.
            if (connection.IntersectionPoint != null)
            {
                ConnectionPoint = connection.IntersectionPoint.ToPoint3d();
            }
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "ConnectionGH";

        public override string TypeDescription => "RenraNex Connection";

        public override IGH_Goo Duplicate() => new Connection_GH(Value);

        public override string ToString() => Value.ToString();

        public Rhino.Geometry.BoundingBox ClippingBox => new Rhino.Geometry.BoundingBox();

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            // No mesh for connection point.
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            args.Pipeline.DrawPoint(ConnectionPoint, Color.Red);
        }
    }
}
