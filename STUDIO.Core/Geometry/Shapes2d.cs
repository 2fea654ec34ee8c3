// 2d shapes in plane-local coordinates: polyline, polygon, rectangle, circle, arc, polycurve, frame.
using System.Text.Json.Serialization;

namespace STUDIO.Core.Geometry
{
    /// <summary>
    /// An open chain of points; unlike Polygon, the last point is not joined back to the first, and
    /// Segments builds one line per consecutive pair.
    /// </summary>
    public class Polyline2d : IGeometry2d
    {
        public List<Point2d> Points { get; set; } = new List<Point2d>();

        public Polyline2d() { }

        public Polyline2d(IEnumerable<Point2d> points) { Points = points.ToList(); }

        /// <summary>
        /// Rebuilt on every access and left out of JSON so only Points is stored; Math.Max keeps
        /// the count at zero for empty or single-point lists instead of a negative range.
        /// </summary>
        [JsonIgnore]
        public List<Line2d> Segments => Enumerable.Range(0, Math.Max(0, Points.Count - 1)).Select(i => new Line2d(Points[i], Points[i + 1])).ToList();

        public Polyline2d Duplicate() => new Polyline2d(Points.Select(p => p.Duplicate()));

        public Polyline To3d(Plane plane = null) => new Polyline(Points.Select(p => (Triple)p.To3d(plane)));

        public void Transform(Transform2d t) => Points.ForEach(p => p.Transform(t));
    }

    // A closed polygon; the closing edge is implied. Decisions: a repeated closing point is dropped;
    // outer rings run counter-clockwise (positive SignedArea), holes clockwise.
    // Parameters run on [0, 1) around the perimeter in proportion to length.
    public class Polygon : IGeometry2d
    {
        public List<Point2d> Points { get; set; } = new List<Point2d>();

        public Polygon() { }

        public Polygon(IEnumerable<Point2d> points)
        {
            Points = points.ToList();
            // Only one trailing repeat is removed, and Equals compares within AbsoluteTolerance,
            // so a last point that nearly matches the first is dropped as well.
            if (Points.Count > 1 && Points[0].Equals(Points[Points.Count - 1])) Points.RemoveAt(Points.Count - 1);
        }

        [JsonIgnore]
        internal List<Line2d> Edges => Enumerable.Range(0, Points.Count).Select(i => new Line2d(Points[i], Points[(i + 1) % Points.Count])).ToList();

        [JsonIgnore] public double Length => Edges.Sum(e => e.Length);

        // Positive when counter-clockwise.
        [JsonIgnore]
        internal double SignedArea
        {
            get
            {
                // Shoelace sum over the implied closed ring, e.g. the unit square
                // (0,0),(1,0),(1,1),(0,1) gives terms 0, 1, 1, 0, so 2 / 2 = 1, positive because
                // it runs counter-clockwise.
                double a = 0;
                for (int i = 0; i < Points.Count; i++)
                {
                    var p = Points[i]; var q = Points[(i + 1) % Points.Count];
                    a += p.X * q.Y - q.X * p.Y;
                }
                return a / 2;
            }
        }

        public Point2d PointAtParameter(double t)
        {
            var edges = Edges;
            // Subtracting the floor wraps any parameter into [0, 1), so 1.25 and -0.75 both become
            // 0.25, which is then turned into a distance along the perimeter; e.g. on the unit
            // square t = 0.3 gives 1.2, past the first edge, so the point lands 0.2 along the
            // second edge at (1, 0.2).
            double target = (t - Math.Floor(t)) * Length, run = 0;
            foreach (var e in edges)
            {
                double l = e.Length;
                // Zero-length edges take parameter 0 so the division is never by zero.
                if (target <= run + l) return e.PointAtParameter(l < Tolerance.ZeroLength ? 0 : (target - run) / l);
                run += l;
            }
            // Returned when no edge covers the target distance, for instance when summed lengths
            // fall just short of it through rounding.
            return Points[0].Duplicate();
        }

        // Perimeter parameter of the closest point on the boundary.
        public double ParameterAtPoint(Point2d p)
        {
            double total = Length, run = 0, best = double.MaxValue, result = 0;
            // A polygon with no perimeter has no meaningful position, so it reports 0.
            if (total < Tolerance.ZeroLength) return 0;
            foreach (var e in Edges)
            {
                // Each edge's projection is clamped to the edge, and the strict comparison below
                // keeps the earlier edge when two are equally close, as at a shared vertex.
                double t = Math.Max(0, Math.Min(1, e.ParameterAtPoint(p)));
                double d = e.PointAtParameter(t).DistanceTo(p);
                if (d < best) { best = d; result = (run + t * e.Length) / total; }
                run += e.Length;
            }
            // A result of exactly 1 means the start point, so it folds to 0 to stay within [0, 1).
            return result >= 1 ? 0 : result;
        }

        // Without repeated points and without vertices in the middle of straight runs.
        public Polygon Simplified()
        {
            var pts = new List<Point2d>();
            // Consecutive duplicates and the closing repeat go first, so the collinearity test
            // never sees a zero-length prev–next line from repeated points.
            foreach (var p in Points)
                if (pts.Count == 0 || !pts[pts.Count - 1].Equals(p)) pts.Add(p);
            if (pts.Count > 1 && pts[0].Equals(pts[pts.Count - 1])) pts.RemoveAt(pts.Count - 1);
            bool removed = true;
            // One vertex is removed per pass and the scan restarts, because indices shift after
            // RemoveAt; stopping at three points keeps a triangle from collapsing.
            while (removed && pts.Count > 3)
            {
                removed = false;
                for (int i = 0; i < pts.Count; i++)
                {
                    var prev = pts[(i + pts.Count - 1) % pts.Count]; var next = pts[(i + 1) % pts.Count];
                    var l = new Line2d(prev, next);
                    double t = l.ParameterAtPoint(pts[i]);
                    // A vertex goes only if it projects strictly inside the prev–next segment and
                    // lies within AbsoluteTolerance of it; a vertex that doubles back projects
                    // outside (0, 1) and stays.
                    if (t > 0 && t < 1 && l.PointAtParameter(t).DistanceTo(pts[i]) <= Settings.ActiveSettings.AbsoluteTolerance)
                    {
                        pts.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }
            }
            return new Polygon(pts.Select(p => p.Duplicate()));
        }

        // Closed 3d polyline (the first point repeated at the end).
        public Polyline To3d(Plane plane) => new Polyline(Points.Concat(Points.Take(1)).Select(p => (Triple)p.To3d(plane)));

        public void Transform(Transform2d t) => Points.ForEach(p => p.Transform(t));
    }

    // Decision: a rectangle is an origin, an X axis and the Y axis turned +90 degrees from it, with
    // U and V the extents along them: corner(u, v) = Origin + u * X + v * Y (X, Y unit).
    public class Rectangle2d : IGeometry2d
    {
        public Point2d Origin { get; set; } = Point2d.Origin;
        public Vector2d XAxis { get; set; } = Vector2d.WorldX;
        /// <summary>
        /// Zero-width domains make the default an empty rectangle at the origin.
        /// </summary>
        public Domain U { get; set; } = new Domain(0, 0);
        public Domain V { get; set; } = new Domain(0, 0);

        public Rectangle2d() { }

        public Rectangle2d(Point2d origin, Vector2d xAxis, Domain u, Domain v)
        {
            Origin = origin; XAxis = xAxis.Normalized(); U = u; V = v;
        }

        // The bounding rectangle of the points with its X axis along xAxis (origin at 0,0).
        public Rectangle2d(IEnumerable<Point2d> points, Vector2d xAxis)
        {
            XAxis = xAxis.Normalized();
            var pts = points.ToList();
            // Extents are dot products with the unit axes measured from (0,0), so e.g. points
            // (0,0) and (2,1) with X along world X give U 0..2 and V 0..1.
            U = new Domain(pts.Select(p => p.Dot(XAxis)));
            V = new Domain(pts.Select(p => p.Dot(YAxis)));
        }

        /// <summary>
        /// Derived from XAxis on each access rather than stored, so it stays perpendicular whenever
        /// XAxis is reassigned.
        /// </summary>
        [JsonIgnore] public Vector2d YAxis => XAxis.GetNormal().Reverse();

        public Point2d GetPoint(double u, double v) => Origin + XAxis * u + YAxis * v;

        // Counter-clockwise from (U.Min, V.Min).
        [JsonIgnore]
        public List<Point2d> Corners => new List<Point2d> { GetPoint(U.Min, V.Min), GetPoint(U.Max, V.Min), GetPoint(U.Max, V.Max), GetPoint(U.Min, V.Max) };

        public Polygon ToPolygon() => new Polygon(Corners);

        public Polyline2d ToPolyline2d()
        {
            var c = Corners;
            // The first corner is repeated so the open polyline closes.
            c.Add(c[0].Duplicate());
            return new Polyline2d(c);
        }

        // Grown by du along X and dv along Y on both sides.
        public Rectangle2d Inflate(double du, double dv) =>
            new Rectangle2d(Origin.Duplicate(), XAxis.Duplicate(), new Domain(U.Min - du, U.Max + du), new Domain(V.Min - dv, V.Max + dv));

        public void Transform(Transform2d t)
        {
            var o = Origin.Duplicate(); o.Transform(t);
            var x = XAxis.Duplicate(); x.Transform(t);
            double s = t.Scale;
            Origin = o; XAxis = x.Normalized();
            // The axis is renormalised after transforming, so any scaling is carried by the
            // extents instead: with scale 2, U of 1..3 becomes 2..6.
            U = new Domain(U.Start * s, U.End * s); V = new Domain(V.Start * s, V.End * s);
        }

        // Bounding rectangle of 2d geometry along xDirection.
        public static Rectangle2d CreateBoundingRectangle(IEnumerable<IGeometry2d> items, Vector2d xDirection) =>
            new Rectangle2d(items.SelectMany(Bounds2d.GetPoints), xDirection);

        // Bounding rectangle, in the plane's coordinates, of 3d objects seen along the plane normal,
        // with its X axis along xDirection (projected into the plane).
        public static Rectangle2d CreateBoundingRectangle(IEnumerable<IBoundable3d> items, Plane plane, Vector3d xDirection)
        {
            // The box is measured in a plane whose X axis follows xDirection, so box.X and box.Y
            // are the extents along the rectangle's axes.
            var aligned = plane.AlignXAxisWith(xDirection);
            var box = Box.CreateBoundingBox(items, aligned);
            var x = xDirection.To2d(plane).Normalized();
            // A direction along the plane normal projects to nearly nothing, so world X is used
            // instead.
            if (x.Length < Tolerance.ZeroLength) x = Vector2d.WorldX;
            return new Rectangle2d(Point2d.Origin, x, box.X, box.Y);
        }

        public static Rectangle2d CreateBoundingRectangle(IEnumerable<Line> lines, Plane plane, Vector3d xDirection) =>
            CreateBoundingRectangle(lines.Cast<IBoundable3d>(), plane, xDirection);
    }

    public class Circle2d : IGeometry2d
    {
        public Point2d Center { get; set; }
        public double Radius { get; set; }

        public Circle2d() { }

        public Circle2d(Point2d center, double radius)
        {
            Center = center; Radius = radius;
        }

        public Circle To3d(Plane plane = null)
        {
            // Without a plane the circle lies in world XY; the circle's plane keeps the given
            // plane's axes and only moves the origin to the centre.
            plane = plane ?? Plane.XY;
            return new Circle(new Plane(Center.To3d(plane), plane.X, plane.Y), Radius);
        }

        public void Transform(Transform2d t)
        {
            Center.Transform(t);
            // Only the uniform scale of the transform reaches the radius.
            Radius *= t.Scale;
        }
    }

    // Angles in radians, counter-clockwise from the local X axis; the arc runs from StartAngle to EndAngle.
    public class Arc2d : IGeometry2d
    {
        public Point2d Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        public Arc2d() { }

        public Arc2d(Point2d center, double radius, double startAngle, double endAngle)
        {
            Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
        }

        public Arc To3d(Plane plane = null)
        {
            plane = plane ?? Plane.XY;
            return new Arc(new Plane(Center.To3d(plane), plane.X, plane.Y), Radius, StartAngle, EndAngle);
        }

        /// <summary>
        /// Returns n + 1 points including both ends, evenly spaced by angle from StartAngle to
        /// EndAngle.
        /// </summary>
        internal IEnumerable<Point2d> SamplePoints(int n = 32) =>
            Enumerable.Range(0, n + 1).Select(i => StartAngle + (EndAngle - StartAngle) * i / n)
                .Select(a => new Point2d(Center.X + Radius * Math.Cos(a), Center.Y + Radius * Math.Sin(a)));

        public void Transform(Transform2d t)
        {
            // The start point is carried through the transform and its new angle read back with
            // Atan2, so rotations shift both angles while the sweep EndAngle − StartAngle is kept;
            // e.g. a 90-degree turn maps 0..π/2 to π/2..π.
            var start = new Point2d(Center.X + Radius * Math.Cos(StartAngle), Center.Y + Radius * Math.Sin(StartAngle));
            start.Transform(t);
            Center.Transform(t);
            Radius *= t.Scale;
            double a = Math.Atan2(start.Y - Center.Y, start.X - Center.X);
            EndAngle = a + (EndAngle - StartAngle);
            StartAngle = a;
        }
    }

    public class PolyCurve2d : IGeometry2d
    {
        public List<IGeometry2d> SubCurves { get; set; } = new List<IGeometry2d>();

        public PolyCurve2d() { }

        public PolyCurve2d(IEnumerable<IGeometry2d> subCurves) { SubCurves = subCurves.ToList(); }

        /// <summary>
        /// Sub-curves with no 3d form come back null and are dropped.
        /// </summary>
        public PolyCurve To3d(Plane plane = null) => new PolyCurve(SubCurves.Select(c => Bounds2d.To3d(c, plane)).Where(c => c != null));

        public void Transform(Transform2d t) => SubCurves.ForEach(c => c.Transform(t));
    }

    // A 2d frame: an origin and an X axis (Y turned +90 degrees from it).
    public class Frame2d
    {
        public Point2d Origin { get; set; }
        public Vector2d XAxis { get; set; }

        public Frame2d() { }

        public Frame2d(Point2d origin, Vector2d xAxis)
        {
            Origin = origin; XAxis = xAxis;
        }

        /// <summary>
        /// X is normalised first, so Y is a unit vector even when XAxis is not.
        /// </summary>
        [JsonIgnore] internal Vector2d YAxis => XAxis.Normalized().GetNormal().Reverse();

        // The frame placed on a plane as a 3d plane.
        public Plane ToPlane3d(Plane plane) => new Plane(Origin.To3d(plane), XAxis.To3d(plane), YAxis.To3d(plane));
    }

    // Points and 3d forms of the 2d geometry types (for bounds and conversions).
    internal static class Bounds2d
    {
        /// <summary>
        /// Curves are sampled, 129 points for a full circle and 33 by default for an arc, so bounds
        /// built from them are approximate; the IBoundable2d case comes after the concrete types so
        /// those match first.
        /// </summary>
        public static IEnumerable<Point2d> GetPoints(IGeometry2d g)
        {
            switch (g)
            {
                case Line2d l: return new[] { l.PointA, l.PointB };
                case Polyline2d p: return p.Points;
                case Polygon p: return p.Points;
                case Rectangle2d r: return r.Corners;
                case Circle2d c: return new Arc2d(c.Center, c.Radius, 0, 2 * Math.PI).SamplePoints(128);
                case Arc2d a: return a.SamplePoints();
                case PolyCurve2d pc: return pc.SubCurves.SelectMany(GetPoints);
                case IBoundable2d b: return b.GetBoundingRectangle(Vector2d.WorldX).Corners;
                default: return Enumerable.Empty<Point2d>();
            }
        }

        /// <summary>
        /// Types without a 3d conversion give null, which PolyCurve2d.To3d filters out.
        /// </summary>
        public static ICurve To3d(IGeometry2d g, Plane plane)
        {
            switch (g)
            {
                case Line2d l: return l.To3d(plane);
                case Polyline2d p: return p.To3d(plane);
                case Polygon p: return p.To3d(plane);
                case Rectangle2d r: return r.ToPolyline2d().To3d(plane);
                case Circle2d c: return c.To3d(plane);
                case Arc2d a: return a.To3d(plane);
                case PolyCurve2d pc: return pc.To3d(plane);
                default: return null;
            }
        }
    }
}
