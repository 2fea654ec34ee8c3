// Casts rays against a collection of lines and keeps the segments their line strategies pick.
using STUDIO.Core.Geometry.Rays.LineStrategies;

namespace STUDIO.Core.Geometry.Intersect.Rays
{
    public static class AddRaysToLineCollection
    {
        /// <summary>
        /// Each ray is intersected with the lines and its strategy picks the resulting segments. When
        /// addToCollection is set, the segments of earlier rays join the lines that later rays hit
        /// (the caller's list itself is not changed).
        /// </summary>
        public static void Execute(List<Line2d> lines, IEnumerable<Tuple<Ray2d, IRayLineStrategy>> rays, bool addToCollection, out List<Line2d> result)
        {
            var working = new List<Line2d>(lines ?? new List<Line2d>());
            result = new List<Line2d>();
            foreach (var pair in rays ?? Enumerable.Empty<Tuple<Ray2d, IRayLineStrategy>>())
            {
                if (pair?.Item1 == null) continue;
                var found = (pair.Item2 ?? new SpanOrigin()).GetLines(RayEdgeHit.FromLines(pair.Item1, working), pair.Item1).ToList();
                result.AddRange(found);
                if (addToCollection) working.AddRange(found);
            }
        }
    }
}
