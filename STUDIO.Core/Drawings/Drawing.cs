// A drawing: elements in the 2d coordinates of one view.
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings
{
    public class Drawing
    {
        public Drawing(List<IDrawingElement> elements, ViewSettings view)
        {
            Elements = elements ?? new List<IDrawingElement>();
            ViewSettings = view;
        }

        public List<IDrawingElement> Elements { get; }

        public ViewSettings ViewSettings { get; }

        // Runs every generator on the item, in order.
        public static Drawing Create<T>(T item, IEnumerable<IDrawingGenerator<T>> generators, ViewSettings view) =>
            new Drawing(generators.Where(g => g != null).SelectMany(g => g.Generate(item, view) ?? Enumerable.Empty<IDrawingElement>()).ToList(), view);

        // Runs every generator on every item (items in order, then generators in order).
        public static Drawing Create<T>(IEnumerable<T> items, IEnumerable<IDrawingGenerator<T>> generators, ViewSettings view)
        {
            var list = generators.Where(g => g != null).ToList();
            return new Drawing(items.SelectMany(i => list.SelectMany(g => g.Generate(i, view) ?? Enumerable.Empty<IDrawingElement>())).ToList(), view);
        }

        // Untyped form: each generator runs when the item fits its subject type, others are skipped.
        public static Drawing Create(object item, IEnumerable<IDrawingGenerator> generators, ViewSettings view) =>
            new Drawing(generators.Where(g => g != null).SelectMany(g => DrawingGenerators.Generate(g, item, view)).ToList(), view);

        // Bounding rectangle of all element geometry, its first axis along xAxis.
        public Rectangle2d GetBoundingRectangle(Vector2d xAxis) =>
            Rectangle2d.CreateBoundingRectangle(Elements.SelectMany(e => e.Geometry), xAxis);

        // The 2d moves made on the drawing since it was generated (Transform, Justify), composed in order.
        private Transform2d moves = new Transform2d();

        public void Transform(Transform2d transform)
        {
            foreach (var element in Elements)
                element.Transform(transform);
            moves = new Transform2d
            {
                M11 = moves.M11 * transform.M11 + moves.M12 * transform.M21, M12 = moves.M11 * transform.M12 + moves.M12 * transform.M22,
                M21 = moves.M21 * transform.M11 + moves.M22 * transform.M21, M22 = moves.M21 * transform.M12 + moves.M22 * transform.M22,
                M31 = moves.M31 * transform.M11 + moves.M32 * transform.M21 + transform.M31, M32 = moves.M31 * transform.M12 + moves.M32 * transform.M22 + transform.M32,
            };
        }

        // World -> view-plane coordinates -> the drawing's moves -> placed on the drawing plane.
        public Transform BuildWorldToDrawingTransform(Plane drawingPlane)
        {
            var flat = new Transform { Matrix = new Maths.Matrix4(moves.M11, moves.M12, 0, 0, moves.M21, moves.M22, 0, 0, 0, 0, 0, 0, moves.M31, moves.M32, 0, 1) };
            return Geometry.Transform.CreatePlaneToWorldTransform(ViewSettings.Plane) * flat * Geometry.Transform.CreateWorldToPlaneTransform(drawingPlane);
        }

        // Moves the drawing so that the point at fractions (x, y) of its bounding rectangle (0 = min,
        // 1 = max, along the view axes) lands on the origin.
        public void Justify(double x, double y)
        {
            if (!Elements.Any(e => e.Geometry.Count > 0))
                return;
            var bounds = GetBoundingRectangle(new Vector2d(1, 0));
            var anchor = bounds.GetPoint(bounds.U.Min + x * (bounds.U.Max - bounds.U.Min), bounds.V.Min + y * (bounds.V.Max - bounds.V.Min));
            Transform(Transform2d.CreateTranslation(new Vector2d(-anchor.X, -anchor.Y)));
        }

        // Adds the other drawing's elements (not copied).
        public void Append(Drawing other) => Elements.AddRange(other.Elements);

        public Drawing Duplicate() => new Drawing(Elements.Select(e => e.Duplicate()).ToList(), ViewSettings) { moves = moves };

        public override string ToString() => $"Drawing ({Elements.Count} elements)";
    }
}
