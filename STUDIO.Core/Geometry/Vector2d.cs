// 2d points and vectors (plane-local coordinates), and an n-dimensional vector.
namespace STUDIO.Core.Geometry
{
    // Same equality rule as Triple: coordinates within Settings.ActiveSettings.AbsoluteTolerance.
    public class Point2d : IEquatable<Point2d>
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point2d() { }

        public Point2d(double x, double y)
        {
            X = x; Y = y;
        }

        public static Point2d Origin => new Point2d(0, 0);

        public Point2d Duplicate() => new Point2d(X, Y);

        public double DistanceTo(Point2d p) => Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y));

        // Position vector dotted with v.
        public double Dot(Vector2d v) => X * v.X + Y * v.Y;

        // Plane-local -> world (world XY when plane is null).
        public Point3d To3d(Plane plane = null) => plane == null ? new Point3d(X, Y, 0) : plane.Orient(new Point3d(X, Y, 0));

        /// <summary>
        /// Replaces X and Y in place with what t.Apply returns for them, so anyone else holding
        /// this Point2d sees the moved position; use Duplicate first to keep the original.
        /// </summary>
        public void Transform(Transform2d t)
        {
            t.Apply(X, Y, out var x, out var y);
            X = x; Y = y;
        }


        /// <summary>
        /// Each axis is checked on its own, so the match region is a square and not a circle: with
        /// tolerance 0.01, (0,0) equals (0.01,0.01) although they are about 0.0141 apart.
        /// </summary>
        public bool Equals(Point2d o)
        {
            if (o is null) return false;
            double tol = Settings.ActiveSettings.AbsoluteTolerance;
            return Math.Abs(X - o.X) <= tol && Math.Abs(Y - o.Y) <= tol;
        }

        public override bool Equals(object obj) => obj is Point2d p && Equals(p);
        /// <summary>
        /// Points that compare equal within tolerance must share a hash, and only a constant
        /// guarantees that.
        /// </summary>
        public override int GetHashCode() => 0;
        public override string ToString() => $"{X},{Y}";

        public static Point2d operator +(Point2d a, Vector2d b) => new Point2d(a.X + b.X, a.Y + b.Y);
        public static Point2d operator -(Point2d a, Vector2d b) => new Point2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator -(Point2d a, Point2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);

        /// <summary>
        /// Both conversions keep the two coordinates as they are and turn null into null.
        /// </summary>
        public static explicit operator Vector2d(Point2d p) => p is null ? null : new Vector2d(p.X, p.Y);
        public static explicit operator Point2d(Vector2d v) => v is null ? null : new Point2d(v.X, v.Y);
    }

    public class Vector2d : IEquatable<Vector2d>
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Vector2d() { }

        public Vector2d(double x, double y)
        {
            X = x; Y = y;
        }

        public static Vector2d WorldX => new Vector2d(1, 0);
        public static Vector2d WorldY => new Vector2d(0, 1);

        [System.Text.Json.Serialization.JsonIgnore]
        public double Length => Math.Sqrt(X * X + Y * Y);

        public Vector2d Normalized()
        {
            double l = Length;
            // A vector shorter than Tolerance.ZeroLength gives (0,0) and is not divided, so a
            // near-zero length cannot blow up to huge components; (3,4) gives (0.6,0.8).
            return l < Tolerance.ZeroLength ? new Vector2d(0, 0) : new Vector2d(X / l, Y / l);
        }

        public Vector2d Reverse() => new Vector2d(-X, -Y);

        internal Vector2d Duplicate() => new Vector2d(X, Y);

        // The normal is the vector turned -90 degrees (clockwise, to the right).
        public Vector2d GetNormal() => new Vector2d(Y, -X);

        public double Dot(Vector2d v) => X * v.X + Y * v.Y;

        // With a 3d vector the 2d vector counts as (X, Y, 0).
        public double Dot(Vector3d v) => X * v.X + Y * v.Y;

        /// <summary>
        /// This is the Z of the 3d cross product of (X,Y,0) and (v.X,v.Y,0): positive when v lies
        /// counter-clockwise of this, e.g. (1,0) with (0,1) gives 1.
        /// </summary>
        internal double Cross(Vector2d v) => X * v.Y - Y * v.X;

        // Counter-clockwise angle from this to o, in [0, 2*PI).
        public double AngleTo(Vector2d o)
        {
            // Atan2 of cross and dot gives the signed angle in (-PI, PI]; for this (1,0) and o
            // (0,-1), cross is -1 and dot is 0, so a = -PI/2, which becomes 3*PI/2. Two zero
            // vectors give Atan2(0,0) = 0.
            double a = Math.Atan2(Cross(o), Dot(o));
            if (a < 0) a += 2 * Math.PI;
            // Adding 2*PI to a tiny negative angle can round to exactly 2*PI, which is mapped to 0
            // to keep the result below 2*PI.
            return a >= 2 * Math.PI ? 0 : a;
        }

        // Parallel or anti-parallel within an angle tolerance (radians; 0 = the global one).
        public bool IsParallelTo(Vector2d o, double tolerance = 0)
        {
            if (tolerance <= 0) tolerance = Settings.ActiveSettings.AngularTolerance;
            double l = Length * o.Length;
            // If either vector is shorter than about zero length, the answer is false and no angle
            // is measured.
            if (l < Tolerance.ZeroLength) return false;
            // The absolute cross folds the angle into [0, PI], so anti-parallel vectors sit near
            // PI and are caught by the second test.
            double a = Math.Atan2(Math.Abs(Cross(o)), Dot(o));
            return a <= tolerance || Math.PI - a <= tolerance;
        }

        // Parameter t of the projection of p (as a position vector) onto this vector: p ~ t * this.
        public double ParameterOf(Point2d p)
        {
            double l2 = X * X + Y * Y;
            // l2 is the squared length, so the result is (p . this) / |this|^2; for this (2,0) and
            // p (3,5) that is 6 / 4 = 1.5, and 1.5 * (2,0) = (3,0) is the foot of p on this line.
            return l2 < Tolerance.ZeroLength ? 0 : (p.X * X + p.Y * Y) / l2;
        }

        // Plane-local -> world vector (world XY when plane is null).
        public Vector3d To3d(Plane plane = null) => plane == null ? new Vector3d(X, Y, 0) : plane.OrientVector(new Vector3d(X, Y, 0));

        internal void Transform(Transform2d t)
        {
            // ApplyVector takes the place of Apply here, and the result is written into this
            // vector in place.
            t.ApplyVector(X, Y, out var x, out var y);
            X = x; Y = y;
        }

        public bool Equals(Vector2d o)
        {
            if (o is null) return false;
            double tol = Settings.ActiveSettings.AbsoluteTolerance;
            return Math.Abs(X - o.X) <= tol && Math.Abs(Y - o.Y) <= tol;
        }

        public override bool Equals(object obj) => obj is Vector2d v && Equals(v);
        public override int GetHashCode() => 0;
        public override string ToString() => $"{X},{Y}";

        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator *(Vector2d a, double s) => new Vector2d(a.X * s, a.Y * s);
        /// <summary>
        /// Multiplying two vectors gives their dot product, a number, not a vector.
        /// </summary>
        public static double operator *(Vector2d a, Vector2d b) => a.Dot(b);

        public static explicit operator VectorNd(Vector2d v) => v is null ? null : new VectorNd(v.X, v.Y);
    }

    // A vector of any dimension.
    public class VectorNd
    {
        public double[] Values { get; set; }

        public VectorNd() { Values = new double[0]; }

        /// <summary>
        /// ToArray copies the caller's array, so changing that array later does not reach Values.
        /// </summary>
        public VectorNd(params double[] values) { Values = values.ToArray(); }

        // Missing components count as zero.
        public double Dot(VectorNd o)
        {
            double s = 0;
            // The loop stops at the shorter array, so the extra components count as zero: (1,2,3)
            // dotted with (4,5) gives 4 + 10 = 14.
            for (int i = 0; i < Math.Min(Values.Length, o.Values.Length); i++) s += Values[i] * o.Values[i];
            return s;
        }

        public double Dot(Vector2d v) => Dot((VectorNd)v);
    }
}
