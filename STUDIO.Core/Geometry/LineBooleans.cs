// 1-d booleans of straight lines along a shared axis (used by Line and Line2d).
namespace STUDIO.Core.Geometry
{
    // Decisions: a reference line (the guide, else the first line) fixes the axis and direction of
    // the results, which lie on it. Union and difference take only lines collinear with the
    // reference within the absolute tolerance (union without a guide forms one group per
    // collinear family, in input order). Intersection takes parallel lines (angular tolerance)
    // and projects them on the reference, so side-by-side parallel axes overlap. Pieces shorter
    // than the tolerance are dropped; gaps up to the tolerance are closed.
    internal static class LineBooleans
    {
        private static double Tol => Settings.ActiveSettings.AbsoluteTolerance;

        private static bool IsParallel(Line a, Line b) => a.Direction.IsParallelTo(b.Direction, Settings.ActiveSettings.AngularTolerance);

        private static bool IsCollinear(Line reference, Line l) =>
            IsParallel(reference, l) && reference.ClosestPointOnLine(l.Start).DistanceTo(l.Start) <= Tol
                                     && reference.ClosestPointOnLine(l.End).DistanceTo(l.End) <= Tol;

        private static Domain ToDomain(Line reference, Line l) =>
            new Domain(new[] { reference.ParameterAtPoint(l.Start), reference.ParameterAtPoint(l.End) });

        private static Line FromDomain(Line reference, Domain d) => new Line(reference.PointAtParameter(d.Min), reference.PointAtParameter(d.Max));

        // Merges parameter domains (on a reference of the given length) closing gaps up to the tolerance.
        private static List<Domain> Merge(IEnumerable<Domain> domains, double length)
        {
            double gap = length < Tolerance.ZeroLength ? 0 : Tol / length;
            var result = new List<Domain>();
            foreach (var d in domains.OrderBy(d => d.Min))
            {
                var last = result.Count > 0 ? result[result.Count - 1] : null;
                if (last != null && d.Min <= last.End + gap) last.End = Math.Max(last.End, d.Max);
                else result.Add(new Domain(d.Min, d.Max));
            }
            return result;
        }

        public static List<Line> Union(IEnumerable<Line> lines, Line guide)
        {
            var input = lines.Where(l => l != null).ToList();
            var result = new List<Line>();
            if (guide != null)
            {
                double len = guide.Length;
                var pieces = Merge(input.Where(l => IsCollinear(guide, l)).Select(l => ToDomain(guide, l)), len)
                    .Where(d => d.Size * len > Tol).ToList();
                var guideDomain = Domain.Normal;
                // The piece overlapping the guide comes first.
                foreach (var d in pieces.OrderBy(d => d.DoesIntersect(guideDomain) ? 0 : 1))
                    result.Add(FromDomain(guide, d));
                return result;
            }
            var remaining = new List<Line>(input);
            while (remaining.Count > 0)
            {
                var reference = remaining[0];
                var group = remaining.Where(l => IsCollinear(reference, l)).ToList();
                remaining = remaining.Except(group).ToList();
                double len = reference.Length;
                foreach (var d in Merge(group.Select(l => ToDomain(reference, l)), len).Where(d => d.Size * len > Tol))
                    result.Add(FromDomain(reference, d));
            }
            return result;
        }

        public static Line Intersection(IEnumerable<Line> lines, Line guide)
        {
            var input = lines.Where(l => l != null).ToList();
            if (input.Count == 0) return null;
            var reference = guide ?? input[0];
            if (input.Any(l => !IsParallel(reference, l))) return null;
            var d = Domain.CreateIntersection(input.Select(l => ToDomain(reference, l)));
            if (d == null || d.Size * reference.Length <= Tol) return null;
            return FromDomain(reference, d);
        }

        public static List<Line> Difference(Line line, IEnumerable<Line> cutters)
        {
            double len = line.Length;
            var cuts = Merge(cutters.Where(c => c != null && IsCollinear(line, c)).Select(c => ToDomain(line, c)), len);
            return Domain.CreateDifference(Domain.Normal, cuts).Where(d => d.Size * len > Tol).Select(d => FromDomain(line, d)).ToList();
        }
    }
}
