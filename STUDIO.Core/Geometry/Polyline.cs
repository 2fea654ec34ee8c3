// A 3d polyline through Points; parameter in [0, 1] proportional to length.
using System.Text.Json.Serialization;

namespace STUDIO.Core.Geometry
{
    public class Polyline : Curve, ISegmentedCurve
    {
        /// <summary>
        /// Points is the only state. Segments and Length-based results are rebuilt from it on each
        /// call.
        /// </summary>
        public List<Point3d> Points { get; set; } = new List<Point3d>();

        public Polyline() { }

        public Polyline(IEnumerable<Triple> points)
        {
            // Each Triple is copied into a new Point3d.
            Points = points.Select(p => new Point3d(p.X, p.Y, p.Z)).ToList();
        }

        // Joined segments: the start of each and the end of the last.
        public Polyline(List<Line> lines)
        {
            // Only the last line's End is used, so a gap between one line's End and the next
            // line's Start is bridged, not checked.
            Points = lines.Select(l => l.Start.Duplicate()).ToList();
            if (lines.Count > 0) Points.Add(lines[lines.Count - 1].End.Duplicate());
        }

        /// <summary>
        /// These index Points directly, so they need at least one point.
        /// </summary>
        [JsonIgnore] public new Point3d Start { get => Points[0]; set => Points[0] = value; }
        [JsonIgnore] public new Point3d End { get => Points[Points.Count - 1]; set => Points[Points.Count - 1] = value; }
        protected override Point3d GetStart() => Points[0];
        protected override Point3d GetEnd() => Points[Points.Count - 1];

        [JsonIgnore]
        public override List<Line> Segments
        {
            get
            {
                var list = new List<Line>();
                // n points give n - 1 segments, and 0 or 1 point gives none.
                for (int i = 0; i + 1 < Points.Count; i++) list.Add(new Line(Points[i], Points[i + 1]));
                return list;
            }
        }

        [JsonIgnore]
        public bool IsClosed => Points.Count > 2 && Points[0].DistanceTo(Points[Points.Count - 1]) <= Settings.ActiveSettings.AbsoluteTolerance;

        [JsonIgnore]
        public bool IsPlanar
        {
            get
            {
                var plane = GetPlane();
                double tol = Settings.ActiveSettings.AbsoluteTolerance;
                // Fewer than three points or collinear points give no plane, and so are not
                // planar.
                return plane != null && Points.All(p => Math.Abs(plane.GetRelativeCoordinatesOf(p).Z) <= tol);
            }
        }

        public override ICurve Duplicate() => new Polyline(Points);

        /// <summary>
        /// Enumerable.Reverse yields a reversed copy, whereas List.Reverse would reorder Points in
        /// place.
        /// </summary>
        public override ICurve Reverse() => new Polyline(Enumerable.Reverse(Points));

        public override void Transform(Transform transform)
        {
            // Mutates the existing points rather than building a new polyline.
            foreach (var p in Points) p.Transform(transform);
        }

        public override Point3d PointAtParameter(double t)
        {
            var segs = Segments;
            // A single point returns a copy of it. An empty polyline returns null.
            if (segs.Count == 0) return Points.Count > 0 ? Points[0].Duplicate() : null;
            // t scales the total length. For (0,0,0),(4,0,0),(4,6,0) the length is 10, so t = 0.7
            // gives target 7, which falls in the second segment at (7 - 4) / 6 = 0.5, giving
            // (4,3,0).
            double target = t * Length, run = 0;
            for (int i = 0; i < segs.Count; i++)
            {
                double l = segs[i].Length;
                // Any target past the end uses the last segment, and Line.PointAtParameter
                // extrapolates it. A negative t extrapolates the first segment.
                if (target <= run + l || i == segs.Count - 1)
                    return segs[i].PointAtParameter(l < Tolerance.ZeroLength ? 0 : (target - run) / l);
                run += l;
            }
            return End.Duplicate();
        }

        // Length-proportional parameter of the closest point on the polyline.
        public override double ParameterAtPoint(Triple point)
        {
            var segs = Segments;
            double total = Length;
            if (segs.Count == 0 || total < Tolerance.ZeroLength) return 0;
            double best = double.MaxValue, bestParam = 0, run = 0;
            var p = new Point3d(point.X, point.Y, point.Z);
            foreach (var s in segs)
            {
                // Each segment's projection is clamped to that segment. For (5,3,0) on the
                // polyline above, the first segment gives (4,0,0) at distance √10, and the second
                // gives (4,3,0) at distance 1, so the result is (4 + 3) / 10 = 0.7.
                double t = Math.Max(0, Math.Min(1, s.ParameterAtPoint(p)));
                double d = s.PointAtParameter(t).DistanceTo(p);
                // The strict < keeps the earlier segment on ties, for example at a shared vertex.
                if (d < best) { best = d; bestParam = (run + t * s.Length) / total; }
                run += s.Length;
            }
            return bestParam;
        }

        // Unit direction of the segment holding the parameter.
        public Vector3d DirectionAtParameter(double parameter)
        {
            var segs = Segments;
            double target = parameter * Length, run = 0;
            foreach (var s in segs)
            {
                run += s.Length;
                // A parameter exactly at a vertex returns the earlier segment's direction.
                if (target <= run) return s.Direction.Normalized();
            }
            // A parameter past the end takes the last segment. No segments gives null.
            return segs.Count > 0 ? segs[segs.Count - 1].Direction.Normalized() : null;
        }

        // The first and last segments lengthened along their own directions.
        public override ICurve Extend(double startLength, double endLength)
        {
            // Copies the points so the original polyline is left unchanged.
            var pts = Points.Select(p => p.Duplicate()).ToList();
            if (pts.Count < 2) return new Polyline(pts);
            var d0 = (pts[1] - pts[0]).Normalized();
            var d1 = (pts[pts.Count - 1] - pts[pts.Count - 2]).Normalized();
            // Only the end points move. Every other vertex keeps its place.
            pts[0] = pts[0] - d0 * startLength;
            pts[pts.Count - 1] = pts[pts.Count - 1] + d1 * endLength;
            return new Polyline(pts);
        }

        /// <summary>
        /// Each point is mapped to plane-local 2d coordinates.
        /// </summary>
        public Polyline2d To2d(Plane plane) => new Polyline2d(Points.Select(p => p.To2d(plane)).ToList());

        // Decision: origin at the first point, normal by Newell's method (so the points run
        // counter-clockwise about it), X along the first segment. Null for fewer than 3 points or
        // collinear points.
        public Plane GetPlane()
        {
            if (Points.Count < 3) return null;
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < Points.Count; i++)
            {
                // The modulo adds a closing edge from the last point to the first, so an open
                // polyline is summed as if closed.
                var a = Points[i]; var b = Points[(i + 1) % Points.Count];
                nx += (a.Y - b.Y) * (a.Z + b.Z);
                ny += (a.Z - b.Z) * (a.X + b.X);
                // For (0,0,0),(1,0,0),(1,1,0),(0,1,0), this gives nz = 2, twice the enclosed area,
                // pointing along +Z for this counter-clockwise order.
                nz += (a.X - b.X) * (a.Y + b.Y);
            }
            var n = new Vector3d(nx, ny, nz);
            if (n.Magnitude < Tolerance.ZeroLength) return null;
            n = n.Normalized();
            // Points that coincide with the first one within tolerance are skipped when choosing
            // the X direction.
            var first = Points.Skip(1).Select(p => p - Points[0]).FirstOrDefault(v => v.Magnitude > Settings.ActiveSettings.AbsoluteTolerance);
            if (first == null) return null;
            // Removing the normal's component keeps X in the plane. Passing n × x as the Y
            // direction then makes the Plane's Z equal n.
            var x = first - n * first.Dot(n);
            return new Plane(Points[0], x, n.Cross(x));
        }

        public override string ToString() => $"Polyline({Points.Count} points)";
    }
}
