// Point generators give anchor points (view-plane coordinates) for labels, leaders and dimensions.
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings.Generators.Points
{
    public interface IPointGenerator
    {
    }

    public interface IPointGenerator<in T> : IPointGenerator
    {
        List<Point2d> GetPoints(T item, ViewSettings view);
    }

    public abstract class PointGenerator<T> : IPointGenerator<T>
    {
        protected PointGenerator()
        {
        }

        public abstract List<Point2d> GetPoints(T item, ViewSettings view);
    }

    // The generator's points for items that meet the condition (every item when it is null).
    public class Conditional<T> : PointGenerator<T>
    {
        public Conditional(IPointGenerator<T> generator, ICondition<T> condition)
        {
            Generator = generator;
            Condition = condition;
        }

        public IPointGenerator<T> Generator { get; set; }

        public ICondition<T> Condition { get; set; }

        public override List<Point2d> GetPoints(T item, ViewSettings view) =>
            Condition == null || Condition.Check(item) ? Generator.GetPoints(item, view) : new List<Point2d>();
    }

    // Hands the children of a parent (GetProxies) to a child drawing or point generator.
    public abstract class MultiProxy<TParent, TChild> : IDrawingGenerator<TParent>, IPointGenerator<TParent>
    {
        protected MultiProxy(IDrawingGenerator<TChild> generator)
        {
            DrawingGenerator = generator;
        }

        protected MultiProxy(IPointGenerator<TChild> generator)
        {
            PointGenerator = generator;
        }

        public IDrawingGenerator<TChild> DrawingGenerator { get; }

        public IPointGenerator<TChild> PointGenerator { get; }

        protected abstract IEnumerable<TChild> GetProxies(TParent value);

        public IEnumerable<IDrawingElement> Generate(TParent item, ViewSettings view) =>
            DrawingGenerator == null
                ? new List<IDrawingElement>()
                : GetProxies(item).SelectMany(c => DrawingGenerator.Generate(c, view) ?? Enumerable.Empty<IDrawingElement>()).ToList();

        public List<Point2d> GetPoints(TParent item, ViewSettings view) =>
            PointGenerator == null
                ? new List<Point2d>()
                : GetProxies(item).SelectMany(c => PointGenerator.GetPoints(c, view) ?? new List<Point2d>()).ToList();
    }

    // A fixed 3d world point projected into the view (for any item).
    public class Explicit3d : PointGenerator<object>
    {
        public Explicit3d(Point3d point)
        {
            Point = point;
        }

        public Point3d Point { get; set; }

        public override List<Point2d> GetPoints(object item, ViewSettings view) =>
            new List<Point2d> { Point.To2d(view.Plane) };
    }

    public static class Boundable3d
    {
        // A point on the item's bounding rectangle in the view, with its first axis along Direction:
        // at AlongJustification (0..1) of its length plus AlongOffset, and NormalJustification (0..1)
        // of its width plus NormalOffset.
        public class Relative : PointGenerator<IBoundable3d>
        {
            public Relative(Vector2d direction, double alongJustification, double alongOffset, double normalJustification, double normalOffset)
            {
                Direction = direction;
                AlongJustification = alongJustification;
                AlongOffset = alongOffset;
                NormalJustification = normalJustification;
                NormalOffset = normalOffset;
            }

            public Vector2d Direction { get; set; }
            public double AlongJustification { get; set; }
            public double AlongOffset { get; set; }
            public double NormalJustification { get; set; }
            public double NormalOffset { get; set; }

            public override List<Point2d> GetPoints(IBoundable3d item, ViewSettings view)
            {
                var box = item.GetBoundingBox(view.Plane);
                var direction = Direction == null || Direction.Length < Tolerance.ZeroLength ? Vector2d.WorldX : Direction;
                var rect = new Rectangle2d(box.CornerPoints.Select(c => c.To2d(view.Plane)), direction);
                return new List<Point2d>
                {
                    rect.GetPoint(rect.U.Min + AlongJustification * rect.U.Size + AlongOffset,
                                  rect.V.Min + NormalJustification * rect.V.Size + NormalOffset)
                };
            }
        }
    }
}
