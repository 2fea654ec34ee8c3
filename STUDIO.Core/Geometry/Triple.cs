// Three coordinates; base of Point3d and Vector3d.
using System.Text.Json.Serialization;

namespace STUDIO.Core.Geometry
{
    // Decision: geometry types are classes (callers null-check them) with tolerant value equality:
    // Equals and ==/!= compare coordinates within Settings.ActiveSettings.AbsoluteTolerance, across
    // Triple/Point3d/Vector3d alike. A tolerant equality has no finer hash that stays consistent,
    // so GetHashCode is one constant (hash sets of triples stay correct, only slower).
    public class Triple : IGeometry3d, IEquatable<Triple>
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Triple() { }

        public Triple(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }

        public static Triple Origin => new Triple(0, 0, 0);

        [JsonIgnore]
        public double Magnitude => Math.Sqrt(X * X + Y * Y + Z * Z);

        public double Dot(Triple o) => X * o.X + Y * o.Y + Z * o.Z;

        public Triple Cross(Triple o) => new Triple(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);

        public double DistanceTo(Triple o)
        {
            double dx = X - o.X, dy = Y - o.Y, dz = Z - o.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        // Unit vector in this direction; a zero triple gives a zero vector.
        public Vector3d Normalized()
        {
            double m = Magnitude;
            return m < Tolerance.ZeroLength ? new Vector3d(0, 0, 0) : new Vector3d(X / m, Y / m, Z / m);
        }



        internal static double AngleBetween(Triple a, Triple b)
        {
            double ma = a.Magnitude, mb = b.Magnitude;
            if (ma < Tolerance.ZeroLength || mb < Tolerance.ZeroLength) return 0;
            // atan2 of |a x b| and a.b is accurate near 0 and PI.
            return Math.Atan2(a.Cross(b).Magnitude, a.Dot(b));
        }

        // Transforms in place as a point (translation applies); Vector3d overrides this.
        public virtual void Transform(Transform t)
        {
            var m = t.Matrix;
            double x = X * m.M11 + Y * m.M21 + Z * m.M31 + m.M41;
            double y = X * m.M12 + Y * m.M22 + Z * m.M32 + m.M42;
            double z = X * m.M13 + Y * m.M23 + Z * m.M33 + m.M43;
            double w = X * m.M14 + Y * m.M24 + Z * m.M34 + m.M44;
            if (Math.Abs(w) > Tolerance.ZeroLength && Math.Abs(w - 1) > Tolerance.ZeroLength) { x /= w; y /= w; z /= w; }
            X = x; Y = y; Z = z;
        }

        public bool Equals(Triple o)
        {
            if (o is null) return false;
            double tol = Settings.ActiveSettings.AbsoluteTolerance;
            return Math.Abs(X - o.X) <= tol && Math.Abs(Y - o.Y) <= tol && Math.Abs(Z - o.Z) <= tol;
        }

        public override bool Equals(object obj) => obj is Triple t && Equals(t);

        public override int GetHashCode() => 0;

        public override string ToString() => $"{X},{Y},{Z}";

        public static bool operator ==(Triple a, Triple b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Triple a, Triple b) => !(a == b);
    }

    public class Point3d : Triple
    {
        public Point3d() { }

        public Point3d(double x, double y, double z = 0) : base(x, y, z) { }

        public static new Point3d Origin => new Point3d(0, 0, 0);

        public Point3d Duplicate() => new Point3d(X, Y, Z);

        // Local coordinates of this point in the plane (world XY when plane is null).
        public Point2d To2d(Plane plane = null)
        {
            if (plane == null) return new Point2d(X, Y);
            var l = plane.GetRelativeCoordinatesOf(this);
            return new Point2d(l.X, l.Y);
        }

        public static Point3d Average(IEnumerable<Point3d> points)
        {
            var list = points.ToList();
            if (list.Count == 0) return null;
            return new Point3d(list.Average(t => t.X), list.Average(t => t.Y), list.Average(t => t.Z));
        }

        public static Point3d operator +(Point3d a, Vector3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator -(Point3d a, Vector3d b) => new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        // Decision: a vector converts implicitly to the point at its tip (callers use both the cast
        // and the implicit form); a point converts to its position vector only explicitly.
        public static implicit operator Point3d(Vector3d v) => v is null ? null : new Point3d(v.X, v.Y, v.Z);
        public static explicit operator Vector3d(Point3d p) => p is null ? null : new Vector3d(p.X, p.Y, p.Z);
    }

    public class Vector3d : Triple
    {
        public Vector3d() { }

        public Vector3d(double x, double y, double z) : base(x, y, z) { }

        public static Vector3d WorldX => new Vector3d(1, 0, 0);
        public static Vector3d WorldY => new Vector3d(0, 1, 0);
        public static Vector3d WorldZ => new Vector3d(0, 0, 1);

        public Vector3d Duplicate() => new Vector3d(X, Y, Z);

        public new Vector3d Reverse() => new Vector3d(-X, -Y, -Z);

        public new Vector3d Cross(Triple o) => new Vector3d(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);

        // World XY components (Z dropped).
        public Vector2d To2d() => new Vector2d(X, Y);

        // Plane-local components.
        public Vector2d To2d(Plane plane) => plane == null ? To2d() : new Vector2d(Dot(plane.X), Dot(plane.Y));

        // Unsigned angle in radians, in [0, PI].
        public double AngleTo(Vector3d o) => AngleBetween(this, o);

        public bool IsParallelTo(Vector3d o, double tolerance = 0)
        {
            if (tolerance <= 0) tolerance = Settings.ActiveSettings.AngularTolerance;
            double a = AngleBetween(this, o);
            return a <= tolerance || Math.PI - a <= tolerance;
        }

        // Rotates about an axis through the origin by angle (radians, right hand rule); a vector
        // has no position, so center does not change the result.
        public Vector3d Rotate(Vector3d axis, double angle, Point3d center = null)
        {
            var k = axis.Normalized();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            var kxv = k.Cross(this);
            double kv = k.Dot(this);
            return new Vector3d(
                X * c + kxv.X * s + k.X * kv * (1 - c),
                Y * c + kxv.Y * s + k.Y * kv * (1 - c),
                Z * c + kxv.Z * s + k.Z * kv * (1 - c));
        }

        // Vectors ignore the translation part.
        public override void Transform(Transform t)
        {
            var m = t.Matrix;
            double x = X * m.M11 + Y * m.M21 + Z * m.M31;
            double y = X * m.M12 + Y * m.M22 + Z * m.M32;
            double z = X * m.M13 + Y * m.M23 + Z * m.M33;
            X = x; Y = y; Z = z;
        }

        public static Vector3d Average(IEnumerable<Vector3d> vectors)
        {
            var list = vectors.ToList();
            if (list.Count == 0) return null;
            return new Vector3d(list.Average(t => t.X), list.Average(t => t.Y), list.Average(t => t.Z));
        }

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator *(Vector3d a, double s) => new Vector3d(a.X * s, a.Y * s, a.Z * s);
        public static Vector3d operator *(double s, Vector3d a) => new Vector3d(a.X * s, a.Y * s, a.Z * s);
        public static Vector3d operator /(Vector3d a, double s) => new Vector3d(a.X / s, a.Y / s, a.Z / s);
    }
}
