// Generators placed from the bounding rectangle of a 2-D object.
namespace STUDIO.Core.Geometry.Rays.Generators.Geometry2d
{
    /// <summary>
    /// One ray in the given direction, placed on the bounding rectangle oriented to that direction:
    /// along the direction at alongJustification (0 start, 1 end) plus alongOffset, and across it at
    /// normalJustification (0 right side, 1 left side) plus normalOffset.
    /// </summary>
    public class Relative2d : IRayGenerator<IBoundable2d>
    {
        public Vector2d Direction { get; set; }
        public double AlongJustification { get; set; }
        public double AlongOffset { get; set; }
        public double NormalJustification { get; set; }
        public double NormalOffset { get; set; }

        public Relative2d() { }
        public Relative2d(Vector2d direction, double alongJustification, double alongOffset, double normalJustification, double normalOffset)
        {
            Direction = direction;
            AlongJustification = alongJustification;
            AlongOffset = alongOffset;
            NormalJustification = normalJustification;
            NormalOffset = normalOffset;
        }

        public IEnumerable<Ray2d> GetRays(IBoundable2d item, RayGenContext context)
        {
            var dir = Direction.Normalized();
            var rect = item.GetBoundingRectangle(dir);
            double u = rect.U.Min + AlongJustification * rect.U.Size + AlongOffset;
            double v = rect.V.Min + NormalJustification * rect.V.Size + NormalOffset;
            return new[] { new Ray2d(rect.GetPoint(u, v), rect.XAxis.Normalized()) };
        }

        public void Scale(double factor) { AlongOffset *= factor; NormalOffset *= factor; }
        public override string ToString() => $"Relative 2d ({Direction}; {AlongJustification}, {AlongOffset}; {NormalJustification}, {NormalOffset})";
    }

    /// <summary>
    /// Parallel copies of each ray of the generator that cover the bounding rectangle of the object:
    /// the ray itself, then offsets (Ray2d.Offset) stepping by the spacings in turn, to both sides.
    /// </summary>
    public class OffsetPattern : IRayGenerator<IBoundable2d>
    {
        public IRayGenerator<IBoundable2d> Generator { get; set; }
        public List<double> Spacings { get; set; } = new List<double>();

        public OffsetPattern() { }
        public OffsetPattern(IRayGenerator<IBoundable2d> generator, List<double> spacings)
        {
            Generator = generator;
            Spacings = spacings ?? new List<double>();
        }

        public IEnumerable<Ray2d> GetRays(IBoundable2d item, RayGenContext context)
        {
            var result = new List<Ray2d>();
            double tol = Settings.ActiveSettings.AbsoluteTolerance;
            var steps = Spacings.Where(s => s > tol).ToList();
            foreach (var ray in Generator.GetRays(item, context))
            {
                var n = ray.Direction.GetNormal().Normalized();
                var rect = item.GetBoundingRectangle(ray.Direction);
                var side = rect.Corners.Select(c => (c - ray.Origin).Dot(n)).ToList();
                double min = side.Min() - tol, max = side.Max() + tol;
                var offsets = new List<double>();
                if (0 >= min && 0 <= max) offsets.Add(0);
                for (double s = 0, i = 0; steps.Count > 0; i++) { s += steps[(int)i % steps.Count]; if (s > max) break; if (s >= min) offsets.Add(s); }
                for (double s = 0, i = 0; steps.Count > 0; i++) { s -= steps[(int)i % steps.Count]; if (s < min) break; if (s <= max) offsets.Add(s); }
                result.AddRange(offsets.OrderBy(o => o).Select(o => o == 0 ? ray.Duplicate() : ray.Offset(o)));
            }
            return result;
        }

        public void Scale(double factor)
        {
            Generator?.Scale(factor);
            Spacings = Spacings.Select(s => s * factor).ToList();
        }

        public override string ToString() => $"Offset Pattern ({Generator}; {string.Join(", ", Spacings)})";
    }
}
