// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
namespace Rhino
{
    public static class RhinoMath
    {
        public const double UnsetValue = -1.23432101234321e+308;
        public const double ZeroTolerance = 1.0e-12;
        public static bool IsValidDouble(double x) => x != UnsetValue && !double.IsNaN(x) && !double.IsInfinity(x);
        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
        public static double Clamp(double v, double min, double max) => v < min ? min : v > max ? max : v;
    }

}

namespace Rhino.Geometry
{
    [Serializable]
    public struct Point3d : IEquatable<Point3d>, IComparable<Point3d>
    {
        public double X, Y, Z;
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(Point3d p) { X = p.X; Y = p.Y; Z = p.Z; }
        public Point3d(Vector3d v) { X = v.X; Y = v.Y; Z = v.Z; }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
        /// <summary>
        /// In this stub the distance is the length of the difference even when either point is
        /// Unset or otherwise invalid, unlike RhinoCommon, which returns 0 when either point is
        /// invalid.
        /// </summary>
        public double DistanceTo(Point3d other) => (this - other).Length;
        public void Transform(Transform xform) => this = xform * this;
        public static Point3d operator +(Point3d a, Vector3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public static implicit operator Point3d(Point3f p) => new Point3d(p.X, p.Y, p.Z);
        public static explicit operator Vector3d(Point3d p) => new Vector3d(p.X, p.Y, p.Z);
        public int CompareTo(Point3d o) => X != o.X ? X.CompareTo(o.X) : Y != o.Y ? Y.CompareTo(o.Y) : Z.CompareTo(o.Z);
        public bool Equals(Point3d o) => this == o;
        public override bool Equals(object obj) => obj is Point3d p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }

    [Serializable]
    public struct Point3f : IEquatable<Point3f>
    {
        public float X, Y, Z;
        public Point3f(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static explicit operator Point3f(Point3d p) => new Point3f((float)p.X, (float)p.Y, (float)p.Z);
        public static bool operator ==(Point3f a, Point3f b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3f a, Point3f b) => !(a == b);
        public bool Equals(Point3f o) => this == o;
        public override bool Equals(object obj) => obj is Point3f p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }

    [Serializable]
    public struct Vector3f
    {
        public float X, Y, Z;
        public Vector3f(float x, float y, float z) { X = x; Y = y; Z = z; }
        public static implicit operator Vector3d(Vector3f v) => new Vector3d(v.X, v.Y, v.Z);
    }

    [Serializable]
    public struct Point2d : IEquatable<Point2d>
    {
        public double X, Y;
        public Point2d(double x, double y) { X = x; Y = y; }
        public static bool operator ==(Point2d a, Point2d b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point2d a, Point2d b) => !(a == b);
        public bool Equals(Point2d o) => this == o;
        public override bool Equals(object obj) => obj is Point2d p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397);
        public override string ToString() => FormattableString.Invariant($"{X},{Y}");
    }

    [Serializable]
    public struct Vector2d : IEquatable<Vector2d>
    {
        public double X, Y;
        public Vector2d(double x, double y) { X = x; Y = y; }
        public static bool operator ==(Vector2d a, Vector2d b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2d a, Vector2d b) => !(a == b);
        public bool Equals(Vector2d o) => this == o;
        public override bool Equals(object obj) => obj is Vector2d p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397);
        public override string ToString() => FormattableString.Invariant($"{X},{Y}");
    }

    [Serializable]
    public struct Vector3d : IEquatable<Vector3d>, IComparable<Vector3d>
    {
        public double X, Y, Z;
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Point3d p) { X = p.X; Y = p.Y; Z = p.Z; }
        public void Transform(Transform xform) => this = new Vector3d(xform.M00 * X + xform.M01 * Y + xform.M02 * Z, xform.M10 * X + xform.M11 * Y + xform.M12 * Z, xform.M20 * X + xform.M21 * Y + xform.M22 * Z);
        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        /// <summary>
        /// In this stub the length squares each component directly, so any component above about
        /// 1.3e154 makes it infinite, unlike RhinoCommon, which scales by the largest component
        /// first and stays finite.
        /// </summary>
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double SquareLength => X * X + Y * Y + Z * Z;
        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
        public bool IsZero => X == 0 && Y == 0 && Z == 0;
        public bool IsTiny() => IsTiny(RhinoMath.ZeroTolerance);
        public bool IsTiny(double tolerance) => Math.Abs(X) <= tolerance && Math.Abs(Y) <= tolerance && Math.Abs(Z) <= tolerance;
        public bool Unitize()
        {
            var l = Length;
            if (l <= 0 || !IsValid) return false;
            X /= l; Y /= l; Z /= l;
            return true;
        }
        public static Vector3d CrossProduct(Vector3d a, Vector3d b) => new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            var l = a.Length * b.Length;
            if (l <= 0) return RhinoMath.UnsetValue;
            return Math.Acos(RhinoMath.Clamp((a * b) / l, -1, 1));
        }
        public static double Multiply(Vector3d a, Vector3d b) => a * b;
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double t) => new Vector3d(a.X * t, a.Y * t, a.Z * t);
        public static Vector3d operator *(double t, Vector3d a) => new Vector3d(a.X * t, a.Y * t, a.Z * t);
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d operator /(Vector3d a, double t) => new Vector3d(a.X / t, a.Y / t, a.Z / t);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public int CompareTo(Vector3d o) => X != o.X ? X.CompareTo(o.X) : Y != o.Y ? Y.CompareTo(o.Y) : Z.CompareTo(o.Z);
        public bool Equals(Vector3d o) => this == o;
        public override bool Equals(object obj) => obj is Vector3d v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Z}");
    }

    [Serializable]
    public struct Interval : IEquatable<Interval>
    {
        public double T0, T1;
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }
        public static Interval Unset => new Interval(RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public double Min => Math.Min(T0, T1);
        public double Max => Math.Max(T0, T1);
        public double Mid => (T0 + T1) / 2;
        public double Length => T1 - T0;
        public bool IsValid => RhinoMath.IsValidDouble(T0) && RhinoMath.IsValidDouble(T1);
        public double ParameterAt(double normalized) => T0 + normalized * (T1 - T0);
        public double NormalizedParameterAt(double t) => T1 == T0 ? 0 : (t - T0) / (T1 - T0);
        public static bool operator ==(Interval a, Interval b) => a.T0 == b.T0 && a.T1 == b.T1;
        public static bool operator !=(Interval a, Interval b) => !(a == b);
        public bool Equals(Interval o) => this == o;
        public override bool Equals(object obj) => obj is Interval i && this == i;
        public override int GetHashCode() => T0.GetHashCode() ^ (T1.GetHashCode() * 397);
        public override string ToString() => FormattableString.Invariant($"{T0},{T1}");
    }
}
