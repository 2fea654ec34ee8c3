// Tolerant comparers for numbers, points and vectors.
namespace STUDIO.Core.Geometry.Utility.Comparers
{
    // Numbers within Tolerance are equal (and compare as 0). The hash is constant so equal numbers
    // always share it.
    public class DoubleTolerantEqualityComparer : IEqualityComparer<double>, IComparer<double>
    {
        public double Tolerance { get; set; }

        public DoubleTolerantEqualityComparer() : this(Settings.ActiveSettings.AbsoluteTolerance) { }

        public DoubleTolerantEqualityComparer(double tolerance) { Tolerance = tolerance; }

        public bool Equals(double x, double y) => Math.Abs(x - y) <= Tolerance;

        public int GetHashCode(double obj) => 0;

        public int Compare(double x, double y) => Equals(x, y) ? 0 : x.CompareTo(y);
    }

    // Orders points/vectors by their position along a direction; within tolerance they tie.
    public class DirectionalComparer<T> : IComparer<T> where T : Triple
    {
        public Vector3d Direction { get; set; }
        public double Tolerance { get; set; }

        public DirectionalComparer(Vector3d direction, double tolerance)
        {
            Direction = direction.Normalized(); Tolerance = tolerance;
        }

        public int Compare(T x, T y)
        {
            double a = x.Dot(Direction), b = y.Dot(Direction);
            return Math.Abs(a - b) <= Tolerance ? 0 : a.CompareTo(b);
        }
    }

    // Vectors within a distance of each other are equal; the hash is constant.
    public class VectorNdTolerantEqualityComparer : IEqualityComparer<VectorNd>, IEqualityComparer<Triple>
    {
        public double Tolerance { get; set; }

        public VectorNdTolerantEqualityComparer(double tolerance) { Tolerance = tolerance; }

        public bool Equals(VectorNd x, VectorNd y)
        {
            if (x is null || y is null) return ReferenceEquals(x, y);
            int n = Math.Max(x.Values.Length, y.Values.Length);
            double s = 0;
            for (int i = 0; i < n; i++)
            {
                double d = (i < x.Values.Length ? x.Values[i] : 0) - (i < y.Values.Length ? y.Values[i] : 0);
                s += d * d;
            }
            return Math.Sqrt(s) <= Tolerance;
        }

        public bool Equals(Triple x, Triple y) => x is null || y is null ? ReferenceEquals(x, y) : x.DistanceTo(y) <= Tolerance;

        public int GetHashCode(VectorNd obj) => 0;
        public int GetHashCode(Triple obj) => 0;
    }

    // Top-down, then left to right: higher Y first; equal Y (within the global tolerance), lower X first.
    public class TopDown_LeftToRight_Point2dComparer : IComparer<Point2d>
    {
        public int Compare(Point2d a, Point2d b)
        {
            double tol = Settings.ActiveSettings.AbsoluteTolerance;
            if (Math.Abs(a.Y - b.Y) > tol) return b.Y.CompareTo(a.Y);
            if (Math.Abs(a.X - b.X) > tol) return a.X.CompareTo(b.X);
            return 0;
        }
    }
}
