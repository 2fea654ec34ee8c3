// Ray line strategies: turn the hits of a ray (parameters along it) into the segments to keep.
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.Geometry.Rays.LineStrategies
{
    /// <summary>
    /// Turns ray hits into segments. Parameters are ray parameters (point = origin + direction * t);
    /// a hit within tolerance of the origin is an origin hit, neither negative nor positive.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IRayLineStrategy>))]
    public interface IRayLineStrategy
    {
        IEnumerable<Line2d> GetLines(IEnumerable<RayEdgeHit> hits, Ray2d ray);
        /// <summary>The kept parameter intervals (ascending, Start &lt;= End) for the sorted, distinct hit parameters.</summary>
        List<Domain> GetDomains(List<double> parameters, Ray2d ray);
        void Scale(double factor);
    }

    public abstract class RayLineStrategy : IRayLineStrategy
    {
        public IEnumerable<Line2d> GetLines(IEnumerable<RayEdgeHit> hits, Ray2d ray)
        {
            double tol = ParameterTolerance(ray);
            var ts = DistinctParameters(hits.Select(h => h.Parameter), tol);
            return GetDomains(ts, ray).Where(d => d.Size > tol)
                .Select(d => new Line2d(ray.PointAtParameter(d.Start), ray.PointAtParameter(d.End))).ToList();
        }

        public abstract List<Domain> GetDomains(List<double> parameters, Ray2d ray);
        public virtual void Scale(double factor) { }

        public static double ParameterTolerance(Ray2d ray) =>
            Settings.ActiveSettings.AbsoluteTolerance / Math.Max(ray.Direction.Length, Tolerance.ZeroLength);

        public static List<double> DistinctParameters(IEnumerable<double> ts, double tol)
        {
            var result = new List<double>();
            foreach (var t in ts.OrderBy(t => t))
                if (result.Count == 0 || t - result[result.Count - 1] > tol) result.Add(t);
            return result;
        }

        protected static List<double> Positive(List<double> ts, Ray2d ray) => ts.Where(t => t > ParameterTolerance(ray)).ToList();
        protected static List<Domain> One(double a, double b) => new List<Domain> { new Domain(Math.Min(a, b), Math.Max(a, b)) };
        protected static List<Domain> None() => new List<Domain>();

        // Interval set operations on ascending domains.
        public static List<Domain> UnionOf(IEnumerable<Domain> domains)
        {
            var result = new List<Domain>();
            foreach (var d in domains.OrderBy(d => d.Min))
            {
                if (result.Count > 0 && d.Min <= result[result.Count - 1].End) result[result.Count - 1].End = Math.Max(result[result.Count - 1].End, d.Max);
                else result.Add(new Domain(d.Min, d.Max));
            }
            return result;
        }

        public static List<Domain> IntersectionOf(List<Domain> a, List<Domain> b)
        {
            var result = new List<Domain>();
            foreach (var x in a)
                foreach (var y in b)
                {
                    double s = Math.Max(x.Min, y.Min), e = Math.Min(x.Max, y.Max);
                    if (e > s) result.Add(new Domain(s, e));
                }
            return UnionOf(result);
        }

        public static List<Domain> DifferenceOf(List<Domain> a, List<Domain> b)
        {
            var result = UnionOf(a);
            foreach (var y in UnionOf(b))
            {
                var next = new List<Domain>();
                foreach (var x in result)
                {
                    if (y.Max <= x.Min || y.Min >= x.Max) { next.Add(x); continue; }
                    if (y.Min > x.Min) next.Add(new Domain(x.Min, y.Min));
                    if (y.Max < x.Max) next.Add(new Domain(y.Max, x.Max));
                }
                result = next;
            }
            return result;
        }
    }

    /// <summary>From the first hit to the last; with includeOrigin the line also reaches the origin.</summary>
    public class Complete : RayLineStrategy
    {
        public bool IncludeOrigin { get; set; }
        public Complete() { }
        public Complete(bool includeOrigin) { IncludeOrigin = includeOrigin; }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            if (ts.Count == 0) return None();
            double a = ts.First(), b = ts.Last();
            if (IncludeOrigin) { a = Math.Min(a, 0); b = Math.Max(b, 0); }
            return One(a, b);
        }

        public override string ToString() => IncludeOrigin ? "Complete (with origin)" : "Complete";
    }

    /// <summary>
    /// The default: from the nearest hit behind the origin to the nearest hit ahead of it. A hit at
    /// the origin counts as the one behind (a ray cast from an edge spans the face it enters).
    /// </summary>
    public class SpanOrigin : RayLineStrategy
    {
        public SpanOrigin() { }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            double tol = ParameterTolerance(ray);
            var back = ts.Where(t => t <= tol).ToList(); var pos = Positive(ts, ray);
            return back.Count == 0 || pos.Count == 0 ? None() : One(Math.Min(back.Last(), 0), pos.First());
        }

        public override string ToString() => "Span Origin";
    }

    /// <summary>
    /// Bounded rays (the default): from the origin to the first hit ahead. Unbounded: from the first
    /// hit at or ahead of the origin to the next one.
    /// </summary>
    public class FirstPositive : RayLineStrategy
    {
        public bool AreRaysBounded { get; set; } = true;
        public FirstPositive() { }
        public FirstPositive(bool areRaysBounded) { AreRaysBounded = areRaysBounded; }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            if (AreRaysBounded)
            {
                var pos = Positive(ts, ray);
                return pos.Count == 0 ? None() : One(0, pos[0]);
            }
            double tol = ParameterTolerance(ray);
            var ahead = ts.Where(t => t >= -tol).ToList();
            return ahead.Count < 2 ? None() : One(ahead[0], ahead[1]);
        }

        public override string ToString() => AreRaysBounded ? "First Positive (w/ origin)" : "First Positive (w/o origin)";
    }

    /// <summary>
    /// Keeps n hits in the positive direction: from the origin (inclusive) or from the first of them,
    /// to the n-th (or the last one when there are fewer).
    /// </summary>
    public class XPositive : RayLineStrategy
    {
        public int N { get; set; } = 1;
        public bool Inclusive { get; set; }
        public XPositive() { }
        public XPositive(int n, bool inclusive = false) { N = n; Inclusive = inclusive; }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            double tol = ParameterTolerance(ray);
            var pos = Inclusive ? Positive(ts, ray) : ts.Where(t => t >= -tol).ToList();
            int k = Math.Min(N, pos.Count);
            if (k == 0) return None();
            if (Inclusive) return One(0, pos[k - 1]);
            return k < 2 ? None() : One(pos[0], pos[k - 1]);
        }

        public override string ToString() => $"{N} Positive{(Inclusive ? " (w/ origin)" : "")}";
    }

    /// <summary>A line of fixed length from the origin, cut at the first hit ahead when stopAtIntersection.</summary>
    public class FixedLength : RayLineStrategy
    {
        public double Length { get; set; }
        public bool StopAtIntersection { get; set; }
        public FixedLength() { }
        public FixedLength(double length, bool stopAtIntersection) { Length = length; StopAtIntersection = stopAtIntersection; }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            double end = Length / Math.Max(ray.Direction.Length, Tolerance.ZeroLength);
            if (StopAtIntersection)
            {
                var pos = Positive(ts, ray).Where(t => t < end).ToList();
                if (pos.Count > 0) end = pos[0];
            }
            return One(0, end);
        }

        public override void Scale(double factor) => Length *= factor;
        public override string ToString() => $"Fixed Length {Length}{(StopAtIntersection ? " (stop at intersection)" : "")}";
    }

    /// <summary>The line over a fixed domain of ray parameters, whatever the hits.</summary>
    public class FixedDomain : RayLineStrategy
    {
        public Domain Domain { get; set; }
        public FixedDomain() { }
        public FixedDomain(Domain domain) { Domain = domain; }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray) => Domain == null ? None() : One(Domain.Min, Domain.Max);
        public override void Scale(double factor) => Domain?.Scale(factor);
        public override string ToString() => $"Fixed Domain {Domain}";
    }

    /// <summary>Everything the positive strategy keeps ahead of the origin, joined with everything the negative one keeps behind it.</summary>
    public class NegativePositive : RayLineStrategy
    {
        public IRayLineStrategy Positive { get; set; }
        public IRayLineStrategy Negative { get; set; }
        public NegativePositive() { }
        public NegativePositive(IRayLineStrategy positive, IRayLineStrategy negative) { Positive = positive; Negative = negative; }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            var ahead = IntersectionOf(Positive?.GetDomains(ts, ray) ?? None(), One(0, double.MaxValue));
            var behind = IntersectionOf(Negative?.GetDomains(ts, ray) ?? None(), One(double.MinValue, 0));
            return UnionOf(ahead.Concat(behind));
        }

        public override void Scale(double factor) { Positive?.Scale(factor); Negative?.Scale(factor); }
        public override string ToString() => $"Positive {Positive} / Negative {Negative}";
    }

    /// <summary>Boolean union of what the strategies keep.</summary>
    public class Union : RayLineStrategy
    {
        public List<IRayLineStrategy> Strategies { get; set; } = new List<IRayLineStrategy>();
        public Union() { }
        public Union(List<IRayLineStrategy> strategies) { Strategies = strategies ?? new List<IRayLineStrategy>(); }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray) => UnionOf(Strategies.SelectMany(s => s.GetDomains(ts, ray)));
        public override void Scale(double factor) => Strategies.ForEach(s => s.Scale(factor));
        public override string ToString() => $"Union ({string.Join(", ", Strategies)})";
    }

    /// <summary>Boolean intersection of what the strategies keep.</summary>
    public class Intersection : RayLineStrategy
    {
        public List<IRayLineStrategy> Strategies { get; set; } = new List<IRayLineStrategy>();
        public Intersection() { }
        public Intersection(List<IRayLineStrategy> strategies) { Strategies = strategies ?? new List<IRayLineStrategy>(); }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            if (Strategies.Count == 0) return None();
            var result = UnionOf(Strategies[0].GetDomains(ts, ray));
            foreach (var s in Strategies.Skip(1)) result = IntersectionOf(result, s.GetDomains(ts, ray));
            return result;
        }

        public override void Scale(double factor) => Strategies.ForEach(s => s.Scale(factor));
        public override string ToString() => $"Intersection ({string.Join(", ", Strategies)})";
    }

    /// <summary>What the base strategy keeps minus what any of the others keep.</summary>
    public class Difference : RayLineStrategy
    {
        public IRayLineStrategy Base { get; set; }
        public List<IRayLineStrategy> Subtractors { get; set; } = new List<IRayLineStrategy>();
        public Difference() { }
        public Difference(IRayLineStrategy baseStrategy, List<IRayLineStrategy> subtractors)
        {
            Base = baseStrategy;
            Subtractors = subtractors ?? new List<IRayLineStrategy>();
        }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray) =>
            DifferenceOf(Base?.GetDomains(ts, ray) ?? None(), Subtractors.SelectMany(s => s.GetDomains(ts, ray)).ToList());

        public override void Scale(double factor) { Base?.Scale(factor); Subtractors.ForEach(s => s.Scale(factor)); }
        public override string ToString() => $"Difference ({Base} - {string.Join(", ", Subtractors)})";
    }

    /// <summary>What the strategy keeps, split at every hit inside it.</summary>
    public class SplitAtIntersections : RayLineStrategy
    {
        public IRayLineStrategy Strategy { get; set; }
        public SplitAtIntersections() { }
        public SplitAtIntersections(IRayLineStrategy strategy) { Strategy = strategy; }

        public override List<Domain> GetDomains(List<double> ts, Ray2d ray)
        {
            var result = new List<Domain>();
            foreach (var d in UnionOf(Strategy?.GetDomains(ts, ray) ?? None()))
            {
                var cuts = new[] { d.Min }.Concat(ts.Where(t => t > d.Min && t < d.Max)).Concat(new[] { d.Max }).ToList();
                for (int i = 0; i + 1 < cuts.Count; i++) result.Add(new Domain(cuts[i], cuts[i + 1]));
            }
            return result;
        }

        public override void Scale(double factor) => Strategy?.Scale(factor);
        public override string ToString() => $"Split At Intersections ({Strategy})";
    }
}
