// Drawing generators built on point generators (call-outs, labels, leaders) and the multiview.
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings.Generators
{
    /// <summary>
    /// Helpers shared by the point-based generators in this file.
    /// </summary>
    internal static class PointGenerators
    {
        /// <summary>
        /// Concatenates the points of each generator in list order. A generator that returns null
        /// adds nothing, and null points are dropped.
        /// </summary>
        public static List<Point2d> GetAll<T>(IEnumerable<IPointGenerator<T>> generators, T item, ViewSettings view) =>
            generators.SelectMany(g => g.GetPoints(item, view) ?? new List<Point2d>()).Where(p => p != null).ToList();

        /// <summary>
        /// Puts all geometry into a single element with a default style and empty attributes, so
        /// these generators yield one element even when there are no points.
        /// </summary>
        public static IEnumerable<IDrawingElement> One(IEnumerable<IGeometry2d> geometry) =>
            new List<IDrawingElement> { new DrawingElement(geometry, new ElementStyle(), null) };
    }

    // A circle of the radius around every generated point.
    public class CallOutGenerator<T> : IDrawingGenerator<T>
    {
        public CallOutGenerator(List<IPointGenerator<T>> pointGenerators, double radius)
        {
            PointGenerators = pointGenerators;
            Radius = radius;
        }

        public List<IPointGenerator<T>> PointGenerators { get; }

        public double Radius { get; set; }

        /// <summary>
        /// One Circle2d of the same Radius per point, all inside one element.
        /// </summary>
        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view) =>
            Generators.PointGenerators.One(Generators.PointGenerators.GetAll(PointGenerators, item, view).Select(p => (IGeometry2d)new Circle2d(p, Radius)));
    }

    // The text at every generated point (horizontal in the view).
    public class LabelGenerator<T> : IDrawingGenerator<T>
    {
        public LabelGenerator(List<IPointGenerator<T>> pointGenerators, string text, TextStyle textStyle)
        {
            PointGenerators = pointGenerators;
            Text = text;
            TextStyle = textStyle;
        }

        public List<IPointGenerator<T>> PointGenerators { get; }

        public string Text { get; set; }

        public TextStyle TextStyle { get; set; }

        /// <summary>
        /// Each text gets its own copy of TextStyle, so later edits to one label's style touch
        /// neither the other labels nor the generator. A null style becomes a default TextStyle.
        /// </summary>
        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view) =>
            Generators.PointGenerators.One(Generators.PointGenerators.GetAll(PointGenerators, item, view)
                .Select(p => (IGeometry2d)new Text2d(Text, new Frame2d(p, Vector2d.WorldX), TextStyle?.Duplicate() ?? new TextStyle())));
    }

    /// <summary>
    /// Lets LeaderFactory set these properties on a LeaderGenerator&lt;T&gt; it built by
    /// reflection, where T is known only at run time.
    /// </summary>
    internal interface ILeaderSettings
    {
        Vector2d OffsetDirection { get; set; }
        double Offset { get; set; }
        TextStyle TextStyle { get; set; }
        double StartExtension { get; set; }
        double EndExtension { get; set; }
    }

    // A leader from every generated point: the pointer starts StartExtension along OffsetDirection
    // from the point and ends at Offset + EndExtension, where the text sits.
    public class LeaderGenerator<T> : IDrawingGenerator<T>, ILeaderSettings
    {
        public LeaderGenerator(List<IPointGenerator<T>> pointGenerators, string text)
        {
            PointGenerators = pointGenerators;
            Text = text;
        }

        public List<IPointGenerator<T>> PointGenerators { get; }

        public string Text { get; set; }

        public Vector2d OffsetDirection { get; set; } = Vector2d.WorldX;

        public double Offset { get; set; }

        public TextStyle TextStyle { get; set; } = new TextStyle();

        public double StartExtension { get; set; }

        public double EndExtension { get; set; }

        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view)
        {
            // A null or near-zero direction falls back to world X; otherwise it is normalized, so
            // offsets are in drawing units. Example: direction (3,4), Offset 10, EndExtension 2
            // gives end = p + (0.6,0.8)·12 = p + (7.2,9.6).
            var dir = OffsetDirection == null || OffsetDirection.Length < Tolerance.ZeroLength ? Vector2d.WorldX : OffsetDirection.Normalized();
            return Generators.PointGenerators.One(Generators.PointGenerators.GetAll(PointGenerators, item, view).Select(p =>
            {
                var end = p + dir * (Offset + EndExtension);
                var text = new Text2d(Text, new Frame2d(end, Vector2d.WorldX), TextStyle?.Duplicate() ?? new TextStyle());
                // Each leader has a single two-point pointer, from the start point to the text
                // position.
                return (IGeometry2d)new Leader2d(text, new List<List<Point2d>> { new List<Point2d> { p + dir * StartExtension, end } });
            }));
        }
    }

    // Orthographic multiview (third-angle layout). The front view uses the given view plane; the
    // others look at the item from its left, right, top and bottom and are placed left of, right of,
    // above and below the front view, Spacing apart from its bounds (keeping their projection
    // alignment with the front view).
    public class Multiview<T> : IDrawingGenerator<T>
    {
        public Multiview(List<IDrawingGenerator<T>> front, List<IDrawingGenerator<T>> left, List<IDrawingGenerator<T>> right,
            List<IDrawingGenerator<T>> top, List<IDrawingGenerator<T>> bottom, double spacing)
        {
            Front = front;
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Spacing = spacing;
        }

        public List<IDrawingGenerator<T>> Front { get; }
        public List<IDrawingGenerator<T>> Left { get; }
        public List<IDrawingGenerator<T>> Right { get; }
        public List<IDrawingGenerator<T>> Top { get; }
        public List<IDrawingGenerator<T>> Bottom { get; }
        public double Spacing { get; set; }

        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view)
        {
            var p = view.Plane;
            // The front view is generated in the caller's view and never moved; its bounds decide
            // where the other views go.
            var front = Run(Front, item, view);
            var result = new List<IDrawingElement>(front);
            var frontBounds = Bounds(front);

            // (view plane, placement side: -1/+1 along x or y)
            var others = new (List<IDrawingGenerator<T>> gens, Plane plane, int dx, int dy)[]
            {
                (Left, new Plane(p.Origin, p.Z, p.Y), -1, 0),
                (Right, new Plane(p.Origin, p.Z.Reverse(), p.Y), 1, 0),
                (Top, new Plane(p.Origin, p.X, p.Z.Reverse()), 0, 1),
                (Bottom, new Plane(p.Origin, p.X, p.Z), 0, -1),
            };
            // Each side view is generated in its own plane and then shifted along its placement
            // axis only: x for left and right, y for top and bottom. It keeps its position on the
            // other axis, so it stays aligned with the front view.
            foreach (var (gens, plane, dx, dy) in others)
            {
                var elements = Run(gens, item, new ViewSettings(plane));
                var bounds = Bounds(elements);
                // A view whose generators produce no geometry adds nothing, not even its empty
                // elements.
                if (bounds == null)
                    continue;
                double x = 0, y = 0;
                // If the front view has no geometry, x and y stay 0 and the side views are added
                // unmoved.
                if (frontBounds != null)
                {
                    // Example: front spans x 0..100, right view spans x -20..30, Spacing 10. Then
                    // x = 100 + 10 - (-20) = 130, so the right view ends up spanning 110..160.
                    if (dx > 0) x = frontBounds.Value.maxX + Spacing - bounds.Value.minX;
                    // Mirror case: the left view's right edge is placed Spacing to the left of the
                    // front's left edge.
                    if (dx < 0) x = frontBounds.Value.minX - Spacing - bounds.Value.maxX;
                    if (dy > 0) y = frontBounds.Value.maxY + Spacing - bounds.Value.minY;
                    if (dy < 0) y = frontBounds.Value.minY - Spacing - bounds.Value.maxY;
                }
                var move = Transform2d.CreateTranslation(new Vector2d(x, y));
                foreach (var element in elements)
                    element.Transform(move);
                result.AddRange(elements);
            }
            return result;
        }

        /// <summary>
        /// A null list yields no elements; elements come in generator order.
        /// </summary>
        private static List<IDrawingElement> Run(List<IDrawingGenerator<T>> generators, T item, ViewSettings view) =>
            (generators ?? new List<IDrawingGenerator<T>>()).SelectMany(g => g.Generate(item, view) ?? Enumerable.Empty<IDrawingElement>()).ToList();

        /// <summary>
        /// Takes the axis-aligned extents from the corners of the world-X bounding rectangle.
        /// Returns null when there is no geometry, which lets callers tell an empty view from a
        /// placed one.
        /// </summary>
        private static (double minX, double maxX, double minY, double maxY)? Bounds(List<IDrawingElement> elements)
        {
            var geometry = elements.SelectMany(e => e.Geometry).ToList();
            if (geometry.Count == 0)
                return null;
            var r = Rectangle2d.CreateBoundingRectangle(geometry, Vector2d.WorldX);
            var corners = r.Corners;
            return (corners.Min(c => c.X), corners.Max(c => c.X), corners.Min(c => c.Y), corners.Max(c => c.Y));
        }
    }
}
