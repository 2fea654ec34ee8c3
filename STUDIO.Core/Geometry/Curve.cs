// Abstract base of the 3d curves; shared behaviour works on the curve's straight segments.
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.Geometry
{
    [JsonConverter(typeof(DiscriminatedConverter<Curve>))]
    public abstract class Curve : ICurve
    {
        // Line and Polyline hide these with settable ends.
        [JsonIgnore] public Point3d Start => GetStart();
        [JsonIgnore] public Point3d End => GetEnd();
        protected abstract Point3d GetStart();
        protected abstract Point3d GetEnd();
        /// <summary>
        /// Unless overridden, it is the sum of the segment lengths, so an empty Segments list gives
        /// 0.
        /// </summary>
        [JsonIgnore] public virtual double Length => Segments.Sum(s => s.Length);
        [JsonIgnore] public abstract List<Line> Segments { get; }

        public abstract ICurve Duplicate();
        public abstract void Transform(Transform transform);
        public abstract Point3d PointAtParameter(double parameter);
        public abstract double ParameterAtPoint(Triple point);
        /// <summary>
        /// Forwards the interface call to the abstract Triple overload.
        /// </summary>
        double IParameterized1d.ParameterAtPoint(Point3d point) => ParameterAtPoint(point);

        /// <summary>
        /// Takes the vertex chain (each segment start, then End) in reverse order, so any subclass
        /// not overriding this gets back a Polyline.
        /// </summary>
        public virtual ICurve Reverse() => new Polyline(Segments.Select(s => (Triple)s.Start).Concat(new[] { End }).Reverse());

        public virtual ICurve Extend(double startLength, double endLength)
        {
            // Uses the same vertex chain as Reverse and lets Polyline.Extend do the work, so the
            // result is whatever Polyline.Extend returns.
            var pts = new Polyline(Segments.Select(s => (Triple)s.Start).Concat(new[] { End }));
            return pts.Extend(startLength, endLength);
        }

        public void Scale(double factor) => Transform(Geometry.Transform.CreateScale(factor));

        public virtual Box GetBoundingBox(Plane plane) => new Box(Segments.SelectMany(s => new[] { s.Start, s.End }), plane);

        /// <summary>
        /// Tests every segment and keeps only a strictly smaller distance, so the earliest segment
        /// wins a tie. The result stays null when there are no segments.
        /// </summary>
        internal Point3d ClosestPoint(Point3d point)
        {
            Point3d best = null;
            double bestD = double.MaxValue;
            foreach (var s in Segments)
            {
                var c = s.ClosestPointOnLine(point, true);
                double d = c.DistanceTo(point);
                if (d < bestD) { bestD = d; best = c; }
            }
            return best;
        }

        public double DistanceTo(Point3d point) => ClosestPoint(point).DistanceTo(point);

        public double DistanceTo(ICurve other)
        {
            // Both curves are reduced to their segments, and the smallest distance over all
            // segment pairs is returned.
            ClosestPoints(Segments, other.Segments, out var a, out var b);
            return a.DistanceTo(b);
        }

        // The point of this curve nearest to the other curve.
        public Point3d ClosestPointTo(ICurve other)
        {
            ClosestPoints(Segments, other.Segments, out var a, out _);
            return a;
        }



        /// <summary>
        /// Compares every segment of a with every segment of b, n × m pairs, keeping the first pair
        /// found at the least distance. pa and pb stay null if either list is empty.
        /// </summary>
        internal static void ClosestPoints(List<Line> a, List<Line> b, out Point3d pa, out Point3d pb)
        {
            pa = null; pb = null;
            double best = double.MaxValue;
            foreach (var s in a)
                foreach (var o in b)
                {
                    Line.SegmentClosestPoints(s, o, out var x, out var y);
                    double d = x.DistanceTo(y);
                    if (d < best) { best = d; pa = x; pb = y; }
                }
        }
    }
}
