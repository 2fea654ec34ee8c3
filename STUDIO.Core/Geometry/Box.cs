// A box on a base plane spanning X, Y and Z domains (plane coordinates).
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry.Enums;

namespace STUDIO.Core.Geometry
{
    public class Box : IGeometry3d
    {
        public Plane BasePlane { get; set; } = Plane.XY;
        public Domain X { get; set; } = new Domain(0, 0);
        public Domain Y { get; set; } = new Domain(0, 0);
        public Domain Z { get; set; } = new Domain(0, 0);

        public Box() { }

        public Box(Domain x, Domain y, Domain z, Plane plane)
        {
            X = x; Y = y; Z = z; BasePlane = plane ?? Plane.XY;
        }

        // The bounding box of the points, aligned with the plane (world XY when null).
        public Box(IEnumerable<Point3d> points, Plane plane)
        {
            BasePlane = plane ?? Plane.XY;
            var local = points.Select(p => BasePlane.GetRelativeCoordinatesOf(p)).ToList();
            X = new Domain(local.Select(p => p.X));
            Y = new Domain(local.Select(p => p.Y));
            Z = new Domain(local.Select(p => p.Z));
        }

        [JsonIgnore]
        public Point3d Center => BasePlane.Orient(new Point3d((X.Min + X.Max) / 2, (Y.Min + Y.Max) / 2, (Z.Min + Z.Max) / 2));

        // The eight corners in world coordinates (bottom four counter-clockwise, then the top four).
        [JsonIgnore]
        public List<Point3d> CornerPoints =>
            new[] { Z.Min, Z.Max }.SelectMany(z => new[] { (X.Min, Y.Min), (X.Max, Y.Min), (X.Max, Y.Max), (X.Min, Y.Max) }
                .Select(c => BasePlane.Orient(new Point3d(c.Item1, c.Item2, z)))).ToList();

        // Grown by d on every side.
        public Box Inflate(double d) => new Box(new Domain(X.Min - d, X.Max + d), new Domain(Y.Min - d, Y.Max + d), new Domain(Z.Min - d, Z.Max + d), BasePlane.Duplicate());

        // The same box with its plane moved to the centre and centred domains.
        public Box MakeCentered()
        {
            var plane = BasePlane.Duplicate();
            plane.Origin = Center;
            return new Box(Domain.Centered(X.Size), Domain.Centered(Y.Size), Domain.Centered(Z.Size), plane);
        }

        // Inside by more than tolerance on every axis, CrossesInclusive on the boundary (within
        // tolerance), otherwise Outside.
        public Containment Contains(Point3d point, double tolerance)
        {
            var l = BasePlane.GetRelativeCoordinatesOf(point);
            if (X.Includes(l.X, true, tolerance) && Y.Includes(l.Y, true, tolerance) && Z.Includes(l.Z, true, tolerance)) return Containment.Inside;
            if (X.Includes(l.X, false, tolerance) && Y.Includes(l.Y, false, tolerance) && Z.Includes(l.Z, false, tolerance)) return Containment.CrossesInclusive;
            return Containment.Outside;
        }

        public void Transform(Transform transform)
        {
            var plane = BasePlane.Duplicate();
            plane.Transform(transform);
            var fitted = new Box(CornerPoints.Select(p => { var q = p.Duplicate(); q.Transform(transform); return q; }), plane);
            BasePlane = fitted.BasePlane; X = fitted.X; Y = fitted.Y; Z = fitted.Z;
        }

        // The box holding all boxes, aligned with the first box's plane.
        public static Box Union(IEnumerable<Box> boxes)
        {
            var list = boxes.Where(b => b != null).ToList();
            if (list.Count == 0) return null;
            return new Box(list.SelectMany(b => b.CornerPoints), list[0].BasePlane);
        }

        public static Box CreateBoundingBox(IEnumerable<IBoundable3d> items, Plane plane)
        {
            plane = plane ?? Plane.XY;
            var boxes = items.Where(i => i != null).Select(i => i.GetBoundingBox(plane)).Where(b => b != null).ToList();
            if (boxes.Count == 0) return null;
            return new Box(boxes.SelectMany(b => b.CornerPoints), plane);
        }

        // 2d geometry placed on the plane (its local coordinates are plane coordinates).
        public static Box CreateBoundingBox(IEnumerable<IGeometry2d> items, Plane plane)
        {
            plane = plane ?? Plane.XY;
            var pts = items.Where(i => i != null).SelectMany(Bounds2d.GetPoints).Select(p => p.To3d(plane)).ToList();
            return pts.Count == 0 ? null : new Box(pts, plane);
        }
    }
}
