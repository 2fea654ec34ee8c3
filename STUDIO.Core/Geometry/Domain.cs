// A 1-d interval [Start, End]; Start and End keep the order given, Min/Max/Size are derived.
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry.Enums;

namespace STUDIO.Core.Geometry
{
    public class Domain : IGeometry1d, IBoundable1d, ITransformable1d
    {
        public double Start { get; set; }
        public double End { get; set; }

        public Domain() { }

        public Domain(double start, double end)
        {
            Start = start; End = end;
        }

        // The smallest increasing domain holding all values.
        public Domain(IEnumerable<double> values)
        {
            var list = values.ToList();
            if (list.Count == 0) return;
            Start = list.Min();
            End = list.Max();
        }

        [JsonIgnore] public double Min => Math.Min(Start, End);
        [JsonIgnore] public double Max => Math.Max(Start, End);
        [JsonIgnore] public double Size => Max - Min;

        // The unit domain [0, 1], used for normalised parameters.
        public static Domain Normal => new Domain(0, 1);

        // [-size/2, size/2].
        public static Domain Centered(double size) => new Domain(-size / 2, size / 2);

        public Domain Duplicate() => new Domain(Start, End);

        // Normalised parameter -> value: Start + t * (End - Start).
        public double RemapParameterToValue(double t) => Start + t * (End - Start);

        // Value -> normalised parameter; a zero-length domain gives 0.
        public double RemapValueToParameter(double v) => Math.Abs(End - Start) < Tolerance.ZeroLength ? 0 : (v - Start) / (End - Start);

        // Decision: 1 = inside by more than tolerance, 0 = on an end within tolerance, -1 = outside.
        // A NaN tolerance counts as 0.
        public int TestNumberInclusion(double v, double tolerance = 0)
        {
            if (double.IsNaN(tolerance)) tolerance = 0;
            if (v > Min + tolerance && v < Max - tolerance) return 1;
            if (v >= Min - tolerance && v <= Max + tolerance) return 0;
            return -1;
        }

        // strict excludes the ends (shrunk by tolerance); otherwise the ends count (grown by tolerance).
        public bool Includes(double v, bool strict = false, double tolerance = 0)
        {
            if (double.IsNaN(tolerance)) tolerance = 0;
            return strict ? v > Min + tolerance && v < Max - tolerance : v >= Min - tolerance && v <= Max + tolerance;
        }

        // Decision: a value within the domain, ends included (grown by tolerance), is
        // CrossesInclusive; any other value is Outside.
        public Containment Contains(double v, double tolerance)
        {
            return Includes(v, false, tolerance) ? Containment.CrossesInclusive : Containment.Outside;
        }

        // Overlapping or touching.
        public bool DoesIntersect(Domain other) => other.Min <= Max && Min <= other.Max;

        // Grown by d at both ends (keeps the direction).
        public Domain Inflate(double d) => Start <= End ? new Domain(Start - d, End + d) : new Domain(Start + d, End - d);

        // Shifted by d.
        public Domain Offset(double d) => new Domain(Start + d, End + d);

        public void Scale(double factor)
        {
            Start *= factor; End *= factor;
        }

        public void Transform(Transform1d t)
        {
            Start = t.Apply(Start); End = t.Apply(End);
        }

        public Domain GetBounds(Frame1d frame) => frame == null ? new Domain(Min, Max) : new Domain(frame.ToLocal(Min), frame.ToLocal(Max));

        // The overlap of two domains as an increasing domain, or null when they do not overlap.
        public static Domain Intersection(Domain a, Domain b)
        {
            if (a == null || b == null) return null;
            double lo = Math.Max(a.Min, b.Min), hi = Math.Min(a.Max, b.Max);
            return lo <= hi ? new Domain(lo, hi) : null;
        }

        public static Domain CreateIntersection(IEnumerable<Domain> domains)
        {
            Domain result = null;
            bool first = true;
            foreach (var d in domains)
            {
                result = first ? new Domain(d.Min, d.Max) : Intersection(result, d);
                first = false;
                if (result == null) return null;
            }
            return result;
        }

        // Overlapping or touching domains merged; increasing domains sorted by Min.
        public static List<Domain> CreateUnion(IEnumerable<Domain> domains)
        {
            var result = new List<Domain>();
            foreach (var d in domains.Where(d => d != null).OrderBy(d => d.Min))
            {
                var last = result.Count > 0 ? result[result.Count - 1] : null;
                if (last != null && d.Min <= last.End)
                    last.End = Math.Max(last.End, d.Max);
                else
                    result.Add(new Domain(d.Min, d.Max));
            }
            return result;
        }

        // The parts of a not covered by any of b (zero-length pieces dropped), increasing and sorted.
        public static List<Domain> CreateDifference(Domain a, IEnumerable<Domain> b)
        {
            var result = new List<Domain>();
            double cursor = a.Min;
            foreach (var d in CreateUnion(b))
            {
                if (d.Max <= cursor) continue;
                if (d.Min >= a.Max) break;
                if (d.Min > cursor) result.Add(new Domain(cursor, d.Min));
                cursor = Math.Max(cursor, d.Max);
            }
            if (cursor < a.Max) result.Add(new Domain(cursor, a.Max));
            return result;
        }

        public override string ToString() => $"[{Start}, {End}]";

        // Shift, divide and multiply both ends.
        public static Domain operator +(Domain a, double d) => new Domain(a.Start + d, a.End + d);
        public static Domain operator /(Domain a, double d) => new Domain(a.Start / d, a.End / d);
        public static Domain operator *(Domain a, double d) => new Domain(a.Start * d, a.End * d);
    }

    // A 1-d frame: an origin and a direction (+1 or -1) along a number line.
    public class Frame1d
    {
        public double Origin { get; set; }
        public bool Reversed { get; set; }

        public Frame1d() { }

        public Frame1d(double origin, bool reversed = false)
        {
            Origin = origin; Reversed = reversed;
        }

        internal double ToLocal(double v) => Reversed ? Origin - v : v - Origin;
    }
}
