// 2d line segment and 2d ray (plane-local coordinates).
using System.Text.Json.Serialization;

namespace STUDIO.Core.Geometry
{
    public class Line2d : IGeometry2d
    {
        public Point2d PointA { get; set; }
        public Point2d PointB { get; set; }

        public Line2d() { }

        public Line2d(Point2d a, Point2d b)
        {
            PointA = a; PointB = b;
        }

        [JsonIgnore] public Vector2d Direction => PointB - PointA;
        [JsonIgnore] public double Length => PointA.DistanceTo(PointB);

        public Line2d Duplicate() => new Line2d(PointA.Duplicate(), PointB.Duplicate());

        // Parameter 0 at PointA, 1 at PointB.
        public Point2d PointAtParameter(double t) => new Point2d(PointA.X + (PointB.X - PointA.X) * t, PointA.Y + (PointB.Y - PointA.Y) * t);

        // Parameter of the projection on the infinite line (not clamped).
        public double ParameterAtPoint(Point2d p)
        {
            var d = Direction;
            double l2 = d.Dot(d);
            return l2 < Tolerance.ZeroLength ? 0 : (p - PointA).Dot(d) / l2;
        }

        public bool IsColinearWith(Line2d other, double tolerance = 0) => To3d().IsColinearWith(other.To3d(), tolerance);

        // Plane-local -> world line (world XY when plane is null).
        public Line To3d(Plane plane = null) => new Line(PointA.To3d(plane), PointB.To3d(plane));

        public void Transform(Transform2d t)
        {
            PointA.Transform(t);
            PointB.Transform(t);
        }

        // Collinear booleans: see LineBooleans for the rules.
        public static List<Line2d> CreateBooleanUnion(IEnumerable<Line2d> lines, Line2d guide = null) =>
            LineBooleans.Union(lines.Select(l => l.To3d()), guide?.To3d()).Select(l => l.To2d(null)).ToList();

        public static Line2d CreateBooleanIntersection(IEnumerable<Line2d> lines) =>
            LineBooleans.Intersection(lines.Select(l => l.To3d()), null)?.To2d(null);

        public static List<Line2d> CreateBooleanDifference(Line2d line, IEnumerable<Line2d> cutters) =>
            LineBooleans.Difference(line.To3d(), cutters.Select(l => l.To3d())).Select(l => l.To2d(null)).ToList();

        public override string ToString() => $"Line2d({PointA} -> {PointB})";
    }

    // A 2d half-line from Origin along Direction; PointAtParameter(t) = Origin + t * Direction.
    public class Ray2d
    {
        public Point2d Origin { get; set; }
        public Vector2d Direction { get; set; }

        public Ray2d() { }

        public Ray2d(Point2d origin, Vector2d direction)
        {
            Origin = origin; Direction = direction;
        }

        public Ray2d Duplicate() => new Ray2d(Origin.Duplicate(), Direction.Duplicate());

        public Point2d PointAtParameter(double t) => Origin + Direction * t;

        public double ParameterAtPoint(Point2d p)
        {
            double l2 = Direction.Dot(Direction);
            return l2 < Tolerance.ZeroLength ? 0 : (p - Origin).Dot(Direction) / l2;
        }

        // A positive distance shifts the ray to its right (jamb, header and wall-fill rays in RenraNex rely on it).
        public Ray2d Offset(double distance) => new Ray2d(Origin + Direction.GetNormal().Normalized() * distance, Direction.Duplicate());

        // The segment from Origin to Origin + Direction, placed on the plane.
        public Line To3d(Plane plane) => ((Line2d)this).To3d(plane);

        public override string ToString() => $"Ray2d({Origin} -> {Direction})";

        public static explicit operator Line2d(Ray2d r) => r is null ? null : new Line2d(r.Origin.Duplicate(), r.Origin + r.Direction);
    }
}
