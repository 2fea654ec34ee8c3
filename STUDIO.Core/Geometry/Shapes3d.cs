// 3d curves other than Line and Polyline: Circle, Arc, Rectangle and PolyCurve.
using System.Text.Json.Serialization;

namespace STUDIO.Core.Geometry
{
    // Shared by Circle and Arc: points at angles (radians, counter-clockwise about Plane.Z from Plane.X).
    public abstract class ArcCurveBase : Curve
    {
        // Straight segments used to approximate arcs where a polyline is needed.
        internal const int SegmentCount = 64;

        public Plane Plane { get; set; } = Plane.XY;
        public double Radius { get; set; }

        /// <summary>
        /// The angle in radians at parameter 0; PointAtParameter maps t from 0 to 1 linearly onto
        /// Angle0 to Angle0 + Sweep.
        /// </summary>
        protected abstract double Angle0 { get; }
        /// <summary>
        /// Signed: a negative sweep runs clockwise about Plane.Z, so parameters still rise from
        /// start to end.
        /// </summary>
        protected abstract double Sweep { get; }

        /// <summary>
        /// Example: a = pi/2 gives Origin + Plane.Y * Radius.
        /// </summary>
        protected Point3d PointAtAngle(double a) => Plane.Origin + Plane.X * (Radius * Math.Cos(a)) + Plane.Y * (Radius * Math.Sin(a));

        public override Point3d PointAtParameter(double t) => PointAtAngle(Angle0 + t * Sweep);

        // The parameter of the point's angle; outside an arc, the nearer end.
        public override double ParameterAtPoint(Triple point)
        {
            // Only X and Y of the local coordinates are used, so a point off the plane counts as
            // its projection onto it.
            var l = Plane.GetRelativeCoordinatesOf(point);
            double sweep = Math.Abs(Sweep);
            // A zero sweep has no angle to divide by, so every point maps to the start.
            if (sweep < Tolerance.ZeroLength) return 0;
            // Multiplying by the sign of the sweep measures the angle in the direction of travel,
            // so clockwise arcs use the same steps.
            double a = (Math.Atan2(l.Y, l.X) - Angle0) * Math.Sign(Sweep);
            // C# % keeps the sign of the dividend; adding 2 pi and taking % again puts the angle
            // in [0, 2 pi).
            a = ((a % (2 * Math.PI)) + 2 * Math.PI) % (2 * Math.PI);
            if (a <= sweep) return a / sweep;
            // Past the end, the nearer end by angle wins: for a sweep of pi/2 and a = 3 pi/2, the
            // gap past the end is pi and the gap back to the start is pi/2, so 0 is returned. A
            // circle's full sweep never reaches this line.
            return a - sweep < 2 * Math.PI - a ? 1 : 0;
        }

        protected override Point3d GetStart() => PointAtParameter(0);
        protected override Point3d GetEnd() => PointAtParameter(1);

        /// <summary>
        /// The exact arc length, not the length of the Segments approximation; a circle gives 2 pi
        /// r.
        /// </summary>
        [JsonIgnore] public override double Length => Math.Abs(Sweep) * Radius;

        [JsonIgnore]
        public override List<Line> Segments
        {
            get
            {
                // 65 points at parameters i/64, so neighbouring lines share endpoints and the last
                // point is the curve's end.
                var pts = Enumerable.Range(0, SegmentCount + 1).Select(i => PointAtParameter(i / (double)SegmentCount)).ToList();
                return Enumerable.Range(0, SegmentCount).Select(i => new Line(pts[i], pts[i + 1])).ToList();
            }
        }

        public override void Transform(Transform transform)
        {
            // The radius follows the scale of the plane's X axis.
            var x = Plane.X * Radius;
            // x is built from the plane before the plane moves, so it gets the same transform
            // exactly once.
            x.Transform(transform);
            Plane.Transform(transform);
            // Example: a uniform scale of 3 turns a radius of 2 into 6; a scale along Plane.Y
            // alone leaves the radius as it was.
            Radius = x.Magnitude;
        }
    }

    public class Circle : ArcCurveBase
    {
        public Circle() { }

        public Circle(Plane plane, double radius)
        {
            Plane = plane; Radius = radius;
        }

        /// <summary>
        /// The circle starts on Plane.X and makes one full counter-clockwise turn.
        /// </summary>
        protected override double Angle0 => 0;
        protected override double Sweep => 2 * Math.PI;

        public override ICurve Duplicate() => new Circle(Plane.Duplicate(), Radius);

        public override ICurve Reverse() => new Circle(Plane.Flip(false, true), Radius);

        // Exact: the extent of the circle along a unit direction u is c.u +- r * sqrt(1 - (n.u)^2).
        public override Box GetBoundingBox(Plane plane)
        {
            // A null plane means the world XY plane.
            plane = plane ?? Plane.XY;
            // The centre in the target plane's coordinates is the middle of each extent.
            var c = plane.GetRelativeCoordinatesOf(Plane.Origin);
            Domain Extent(Vector3d u, double cu)
            {
                // n is the cosine between the circle normal and u, for unit axes.
                double n = Plane.Z.Dot(u);
                // Max(0, ...) keeps rounding from giving a negative root when n is a hair above 1.
                // Example: a circle on XY seen along Z gives n = 1 and zero extent; along X, n = 0
                // and the full radius.
                double e = Radius * Math.Sqrt(Math.Max(0, 1 - n * n));
                return new Domain(cu - e, cu + e);
            }
            return new Box(Extent(plane.X, c.X), Extent(plane.Y, c.Y), Extent(plane.Z, c.Z), plane);
        }

        /// <summary>
        /// Only the centre and radius carry over; a circle tilted against the plane stays a circle
        /// of the same radius.
        /// </summary>
        public Circle2d To2d(Plane plane) => new Circle2d(Plane.Origin.To2d(plane), Radius);
    }

    public class Arc : ArcCurveBase
    {
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        public Arc() { }

        public Arc(Plane plane, double radius, double startAngle, double endAngle)
        {
            Plane = plane; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
        }

        protected override double Angle0 => StartAngle;
        /// <summary>
        /// Example: start 0 and end -pi/2 give a sweep of -pi/2, a quarter turn clockwise.
        /// </summary>
        protected override double Sweep => EndAngle - StartAngle;

        public override ICurve Duplicate() => new Arc(Plane.Duplicate(), Radius, StartAngle, EndAngle);

        /// <summary>
        /// Swapping the angles negates the sweep, so the same points run the other way on the
        /// unchanged plane.
        /// </summary>
        public override ICurve Reverse() => new Arc(Plane.Duplicate(), Radius, EndAngle, StartAngle);

        // Angles measured in the target plane (the arc is taken to lie parallel to it).
        public Arc2d To2d(Plane plane)
        {
            var c = Plane.Origin.To2d(plane);
            // The start angle is read from the projected start point, not from StartAngle, because
            // the target plane's axes can differ from this plane's.
            var s = Start.To2d(plane);
            double a0 = Math.Atan2(s.Y - c.Y, s.X - c.X);
            // When the normals point opposite ways, counter-clockwise here looks clockwise in the
            // target plane, so the sweep changes sign; a sweep of pi/2 then ends at a0 - pi/2.
            double sign = plane == null || Plane.Z.Dot(plane.Z) >= 0 ? 1 : -1;
            return new Arc2d(c, Radius, a0, a0 + sign * Sweep);
        }
    }

    // A rectangle on BasePlane spanning the X and Y domains (plane coordinates).
    public class Rectangle : Curve
    {
        public Plane BasePlane { get; set; } = Plane.XY;
        public Domain X { get; set; } = new Domain(0, 0);
        /// <summary>
        /// With both domains zero-width by default, the rectangle is a single point until they are
        /// set.
        /// </summary>
        public Domain Y { get; set; } = new Domain(0, 0);

        public Rectangle() { }

        public Rectangle(Domain x, Domain y, Plane plane = null)
        {
            X = x; Y = y; BasePlane = plane ?? Plane.XY;
        }

        // The bounding rectangle of the points in the plane.
        public Rectangle(IEnumerable<Point3d> points, Plane plane)
        {
            BasePlane = plane ?? Plane.XY;
            // Each point is taken once into plane coordinates, and its Z is dropped.
            var local = points.Select(p => BasePlane.GetRelativeCoordinatesOf(p)).ToList();
            X = new Domain(local.Select(p => p.X));
            Y = new Domain(local.Select(p => p.Y));
        }

        // Closed polyline, counter-clockwise about the plane normal from (X.Min, Y.Min).
        public Polyline ToPolyline()
        {
            // The fifth corner repeats the first to close the ring.
            var corners = new[] { (X.Min, Y.Min), (X.Max, Y.Min), (X.Max, Y.Max), (X.Min, Y.Max), (X.Min, Y.Min) };
            // Orient turns plane coordinates into world points.
            return new Polyline(corners.Select(c => (Triple)BasePlane.Orient(new Point3d(c.Item1, c.Item2, 0))));
        }

        // Separating axes of two rectangles seen in this one's plane: they overlap when every axis
        // (the two X and Y directions) shows a common span longer than the tolerance.
        public bool Overlaps(Rectangle other, double tolerance)
        {
            // Both rectangles are taken into this one's plane, so the other is compared by its
            // projection.
            var a = ToPolyline().Points.Select(p => BasePlane.GetRelativeCoordinatesOf(p)).ToList();
            var b = other.ToPolyline().Points.Select(p => BasePlane.GetRelativeCoordinatesOf(p)).ToList();
            foreach (var poly in new[] { a, b })
                for (int i = 0; i < 2; i++)
                {
                    // The first two edges of a rectangle run along its X and its Y; the other two
                    // are parallel to them, so two axes per rectangle are enough.
                    double ax = poly[i + 1].X - poly[i].X, ay = poly[i + 1].Y - poly[i].Y, len = Math.Sqrt(ax * ax + ay * ay);
                    // A zero-width side gives no direction to project on.
                    if (len < Tolerance.ZeroLength) continue;
                    var pa = a.Select(p => (p.X * ax + p.Y * ay) / len).ToList();
                    var pb = b.Select(p => (p.X * ax + p.Y * ay) / len).ToList();
                    // The common span is the smaller maximum minus the larger minimum: [0, 2] and
                    // [1.5, 3] share 0.5, so a tolerance of 1 separates them. Rectangles that only
                    // touch share 0 and do not overlap.
                    if (Math.Min(pa.Max(), pb.Max()) - Math.Max(pa.Min(), pb.Min()) <= tolerance) return false;
                }
            // If every axis was skipped as degenerate, the rectangles count as overlapping.
            return true;
        }

        protected override Point3d GetStart() => ToPolyline().Start;
        protected override Point3d GetEnd() => ToPolyline().End;
        [JsonIgnore] public override List<Line> Segments => ToPolyline().Segments;

        public override ICurve Duplicate() => new Rectangle(X.Duplicate(), Y.Duplicate(), BasePlane.Duplicate());

        public override Point3d PointAtParameter(double t) => ToPolyline().PointAtParameter(t);
        public override double ParameterAtPoint(Triple point) => ToPolyline().ParameterAtPoint(point);

        public override void Transform(Transform transform)
        {
            // Sizes follow the scale of the plane axes.
            var x = BasePlane.X.Duplicate(); x.Transform(transform);
            var y = BasePlane.Y.Duplicate(); y.Transform(transform);
            BasePlane.Transform(transform);
            double sx = x.Magnitude, sy = y.Magnitude;
            // For unit plane axes the transformed lengths are the scale factors; a uniform scale
            // of 2 turns X = [1, 3] into [2, 6].
            X = new Domain(X.Start * sx, X.End * sx);
            Y = new Domain(Y.Start * sy, Y.End * sy);
        }
    }

    // Sub-curves joined end to end; parameters in proportion to length across them.
    public class PolyCurve : Curve
    {
        public List<ICurve> SubCurves { get; set; } = new List<ICurve>();

        public PolyCurve() { }

        public PolyCurve(IEnumerable<ICurve> subCurves) { SubCurves = subCurves.ToList(); }

        /// <summary>
        /// An empty SubCurves throws here, as list indexing does out of range.
        /// </summary>
        protected override Point3d GetStart() => SubCurves[0].Start;
        protected override Point3d GetEnd() => SubCurves[SubCurves.Count - 1].End;
        [JsonIgnore] public override double Length => SubCurves.Sum(c => c.Length);
        [JsonIgnore] public override List<Line> Segments => SubCurves.SelectMany(c => c.Segments).ToList();

        public override ICurve Duplicate() => new PolyCurve(SubCurves.Select(c => c.Duplicate()));

        /// <summary>
        /// Enumerable.Reverse leaves SubCurves in its order; reversing each piece as well keeps
        /// their ends meeting.
        /// </summary>
        public override ICurve Reverse() => new PolyCurve(Enumerable.Reverse(SubCurves).Select(c => c.Reverse()));

        public override void Transform(Transform transform) => SubCurves.ForEach(c => c.Transform(transform));

        public override Point3d PointAtParameter(double t)
        {
            double target = t * Length, run = 0;
            for (int i = 0; i < SubCurves.Count; i++)
            {
                double l = SubCurves[i].Length;
                // The last sub-curve takes any target past the end, from t above 1 or rounding; a
                // target exactly at a joint lands on the end of the earlier curve. Example:
                // lengths 2 and 3 with t = 0.6 give target 3, past the first curve, so the second
                // gets (3 - 2) / 3 = 1/3.
                if (target <= run + l || i == SubCurves.Count - 1)
                    return SubCurves[i].PointAtParameter(l < Tolerance.ZeroLength ? 0 : (target - run) / l);
                run += l;
            }
            // Reached only when there are no sub-curves.
            return null;
        }

        public override double ParameterAtPoint(Triple point)
        {
            double total = Length, run = 0, best = double.MaxValue, result = 0;
            if (total < Tolerance.ZeroLength) return 0;
            foreach (var c in SubCurves)
            {
                // Each sub-curve gives its own parameter for the point; the nearest of these
                // points wins, and a tie keeps the earlier curve.
                double t = c.ParameterAtPoint(point);
                double d = c.PointAtParameter(t).DistanceTo(point);
                // Adding the length before turns a local parameter into a global one: with lengths
                // 2 and 3, t = 0.5 on the second gives (2 + 1.5) / 5 = 0.7.
                if (d < best) { best = d; result = (run + t * c.Length) / total; }
                run += c.Length;
            }
            return result;
        }

        /// <summary>
        /// Sub-curves of a type with no 2d form come back null and are dropped.
        /// </summary>
        public PolyCurve2d To2d(Plane plane = null) => new PolyCurve2d(SubCurves.Select(c => To2d(c, plane)).Where(c => c != null));

        private static IGeometry2d To2d(ICurve c, Plane plane)
        {
            switch (c)
            {
                case Line l: return l.To2d(plane);
                case Polyline p: return p.To2d(plane);
                case Circle ci: return ci.To2d(plane);
                case Arc a: return a.To2d(plane);
                // Nested polycurves are converted recursively.
                case PolyCurve pc: return pc.To2d(plane);
                // A rectangle goes through its closed polyline.
                case Rectangle r: return r.ToPolyline().To2d(plane);
                default: return null;
            }
        }
    }
}
