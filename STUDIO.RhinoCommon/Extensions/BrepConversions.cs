// Planar single-face breps to planar subdivisions.
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.RhinoCommon.Extensions
{
    public static class BrepConversions
    {
        // A brep of one planar face becomes a subdivision in the face's plane: its outer loop is the
        // solid face and its inner loops are voids. False (psub and plane null) for any other brep.
        public static bool TryToPsub(this Rhino.Geometry.Brep brep, out PSub psub, out Plane plane)
        {
            psub = null;
            plane = null;
            if (brep == null || brep.Faces.Count != 1) return false;
            var face = brep.Faces[0];
            if (!face.TryGetPlane(out var rhinoPlane)) return false;

            Polygon ToPolygon(Rhino.Geometry.BrepLoop loop)
            {
                if (!loop.To3dCurve().TryGetPolyline(out var polyline)) return null;
                return new Polygon(polyline.Select(p =>
                {
                    rhinoPlane.ClosestParameter(p, out var u, out var v);
                    return new Point2d(u, v);
                }));
            }

            var loops = face.Loops.ToList();
            var outer = loops.Where(l => l.LoopType == Rhino.Geometry.BrepLoopType.Outer).Select(ToPolygon).FirstOrDefault();
            if (outer == null || outer.Points.Count < 3) return false;
            var holes = loops.Where(l => l.LoopType == Rhino.Geometry.BrepLoopType.Inner).Select(ToPolygon).ToList();
            if (holes.Any(h => h == null)) return false;

            psub = PSub.FromPolygons(outer, holes);
            var o = rhinoPlane.Origin; var x = rhinoPlane.XAxis; var y = rhinoPlane.YAxis;
            plane = new Plane(new Point3d(o.X, o.Y, o.Z), new Vector3d(x.X, x.Y, x.Z), new Vector3d(y.X, y.Y, y.Z));
            return true;
        }
    }
}
