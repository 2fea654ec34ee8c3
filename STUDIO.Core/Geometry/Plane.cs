// An oriented plane: origin and orthonormal X, Y, Z (Z = X x Y, the normal).
namespace STUDIO.Core.Geometry
{
    public class Plane : IGeometry3d
    {
        public Point3d Origin { get; set; }
        public Vector3d X { get; set; }
        public Vector3d Y { get; set; }
        public Vector3d Z { get; set; }

        public Plane()
        {
            Origin = Point3d.Origin; X = Vector3d.WorldX; Y = Vector3d.WorldY; Z = Vector3d.WorldZ;
        }

        // Origin and two directions: X is kept, Y is made perpendicular to X inside the X,Y span.
        public Plane(Triple origin, Triple xDirection, Triple yDirection)
        {
            Origin = new Point3d(origin.X, origin.Y, origin.Z);
            X = xDirection.Normalized();
            Z = X.Cross(yDirection).Normalized();
            Y = Z.Cross(X).Normalized();
        }

        // Origin and normal. Decision: X is horizontal (WorldZ x normal) so vertical planes read
        // with Y up; a horizontal plane takes X = WorldX.
        public Plane(Triple origin, Triple normal)
        {
            Origin = new Point3d(origin.X, origin.Y, origin.Z);
            Z = normal.Normalized();
            var x = Vector3d.WorldZ.Cross(Z);
            X = x.Magnitude < 1e-9 ? Vector3d.WorldX : x.Normalized();
            Y = Z.Cross(X).Normalized();
        }

        public static Plane XY => new Plane();

        public Plane Duplicate() => new Plane { Origin = Origin.Duplicate(), X = X.Duplicate(), Y = Y.Duplicate(), Z = Z.Duplicate() };

        // World point -> plane-local coordinates (X, Y in the plane, Z = signed height).
        public Point3d GetRelativeCoordinatesOf(Triple p)
        {
            var d = new Vector3d(p.X - Origin.X, p.Y - Origin.Y, p.Z - Origin.Z);
            return new Point3d(d.Dot(X), d.Dot(Y), d.Dot(Z));
        }

        // Plane-local -> world.
        public Vector3d Orient(Vector3d v) => OrientVector(v);
        public Point3d Orient(Point3d p) => new Point3d(Origin.X, Origin.Y, Origin.Z) + OrientVector(new Vector3d(p.X, p.Y, p.Z));
        public Vector3d OrientVector(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;

        // Closest point on the plane, in world coordinates.
        public Point3d Project(Point3d p) => ProjectPoint(p);
        public Point3d ProjectPoint(Triple p)
        {
            double h = new Vector3d(p.X - Origin.X, p.Y - Origin.Y, p.Z - Origin.Z).Dot(Z);
            return new Point3d(p.X - Z.X * h, p.Y - Z.Y * h, p.Z - Z.Z * h);
        }

        internal double DistanceTo(Triple p) => Math.Abs(new Vector3d(p.X - Origin.X, p.Y - Origin.Y, p.Z - Origin.Z).Dot(Z));

        // Copy moved along its normal.
        public Plane Offset(double distance)
        {
            var p = Duplicate();
            p.Origin = Origin + Z * distance;
            return p;
        }

        // Reverses X and/or Y; Z follows so the plane stays right-handed.
        public Plane Flip(bool flipX, bool flipY = false)
        {
            var p = Duplicate();
            if (flipX) { p.X = p.X.Reverse(); p.Z = p.Z.Reverse(); }
            if (flipY) { p.Y = p.Y.Reverse(); p.Z = p.Z.Reverse(); }
            return p;
        }

        // Same origin and normal; decision: X turns horizontal (WorldZ x normal), so Y points up
        // the plane's slope; a horizontal plane takes X from WorldX projected into it.
        public Plane AlignToWorld()
        {
            var x = Vector3d.WorldZ.Cross(Z);
            if (x.Magnitude < 1e-9)
            {
                var wx = Vector3d.WorldX;
                x = wx - Z * wx.Dot(Z);
            }
            return new Plane(Origin, x, Z.Cross(x.Normalized()));
        }

        // Same origin and normal, X turned toward v (v projected into the plane).
        public Plane AlignXAxisWith(Vector3d v)
        {
            var x = v - Z * v.Dot(Z);
            if (x.Magnitude < Tolerance.ZeroLength) return Duplicate();
            return new Plane(Origin, x, Z.Cross(x.Normalized()));
        }

        // Parallel normals (either sense) within tolerance (radians) and the origin within
        // tolerance (length) of this plane.
        public bool IsCoplanar(Plane other, double tolerance = 0)
        {
            if (tolerance <= 0) tolerance = Settings.ActiveSettings.AbsoluteTolerance;
            return Z.IsParallelTo(other.Z, tolerance) && DistanceTo(other.Origin) <= tolerance;
        }

        public void Transform(Transform t)
        {
            var o = Origin.Duplicate(); o.Transform(t);
            var x = X.Duplicate(); x.Transform(t);
            var y = Y.Duplicate(); y.Transform(t);
            var p = new Plane(o, x, y);
            Origin = p.Origin; X = p.X; Y = p.Y; Z = p.Z;
        }

        public override string ToString() => $"O({Origin}) X({X}) Y({Y})";
    }
}
