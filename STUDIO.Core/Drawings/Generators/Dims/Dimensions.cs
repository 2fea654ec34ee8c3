// Dimensions: a dimension generator (IDimGenerator) turns measured points into drawing elements;
// Dimensions<T> collects the points from point generators. Points are measured along Direction
// in order of their position along it (coincident positions are merged); the dimension line runs
// parallel to Direction through the origin point, or past the points on their left side when
// there is no origin.
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Geometry.Units.Utilities;

namespace STUDIO.Core.Drawings.Generators.Dims
{
    public interface IDimGenerator
    {
        IEnumerable<IDrawingElement> Generate(List<Point2d> points, Vector2d direction, Point2d origin);
    }

    // The measured stations of a dimension run, shared by the generators below.
    internal class DimStations
    {
        public DimStations(List<Point2d> points, Vector2d direction, Point2d origin)
        {
            Direction = direction == null || direction.Length < Tolerance.ZeroLength ? Vector2d.WorldX : direction.Normalized();
            Normal = Direction.GetNormal().Reverse();
            var tolerance = Settings.ActiveSettings.AbsoluteTolerance;
            Points = new List<Point2d>();
            var all = points.Where(p => p != null).ToList();
            foreach (var p in all.OrderBy(p => p.Dot(Direction)))
            {
                if (Points.Count == 0 || p.Dot(Direction) - Points[Points.Count - 1].Dot(Direction) > tolerance)
                    Points.Add(p);
            }
            Level = origin != null ? origin.Dot(Normal) : (all.Count > 0 ? all.Max(p => p.Dot(Normal)) : 0);
        }

        public Vector2d Direction { get; }
        public Vector2d Normal { get; }
        public List<Point2d> Points { get; }
        // Position of the dimension line across Direction.
        public double Level { get; }

        // The point projected onto the dimension line.
        public Point2d OnLine(Point2d p) => p + Normal * (Level - p.Dot(Normal));

        public double Length(int i) => (Points[i + 1] - Points[i]).Dot(Direction);
    }

    // One linear dimension (LinearDimension2d) for each pair of neighbouring points.
    public class DimString : IDimGenerator
    {
        public DimString(ElementStyle style)
        {
            Style = style;
        }

        public ElementStyle Style { get; set; }

        public IEnumerable<IDrawingElement> Generate(List<Point2d> points, Vector2d direction, Point2d origin)
        {
            var s = new DimStations(points, direction, origin);
            var dims = Enumerable.Range(0, Math.Max(0, s.Points.Count - 1))
                .Select(i => (IGeometry2d)new LinearDimension2d(s.Points[i], s.Points[i + 1], s.OnLine(s.Points[i]), s.Direction))
                .ToList();
            return dims.Count == 0 ? new List<IDrawingElement>() : new List<IDrawingElement> { new DrawingElement(dims, Style?.Duplicate(), null) };
        }
    }

    // Drawn dimensions: the dimension line, extension lines, a 45-degree tick at each station and
    // the formatted length (Prefix + length + Suffix) at the middle of each span. Extension lines
    // start StartExtension from the measured point and end EndExtension past the dimension line.
    public class Ticks : IDimGenerator
    {
        public Ticks(LengthUnits units, HorizontalJustification horizontalJustification, VerticalJustification verticalJustification,
            double textHeight, ElementStyle style)
        {
            Units = units;
            HorizontalJustification = horizontalJustification;
            VerticalJustification = verticalJustification;
            TextHeight = textHeight;
            Style = style;
        }

        public LengthUnits Units { get; set; }
        public HorizontalJustification HorizontalJustification { get; set; }
        public VerticalJustification VerticalJustification { get; set; }
        public double TextHeight { get; set; }
        public ElementStyle Style { get; set; }
        public string Prefix { get; set; } = string.Empty;
        public string Suffix { get; set; } = string.Empty;
        public double StartExtension { get; set; }
        public double EndExtension { get; set; }
        // Length format code for LengthFormatProvider (e.g. "0.00", "FI16").
        public string TextFormat { get; set; } = "0.##";

        public string FormatLength(double length) =>
            Prefix + string.Format(LengthFormatProvider.Instance, "{0:" + TextFormat + "}", new Length(length, Units)) + Suffix;

        public IEnumerable<IDrawingElement> Generate(List<Point2d> points, Vector2d direction, Point2d origin)
        {
            var s = new DimStations(points, direction, origin);
            if (s.Points.Count < 2)
                return new List<IDrawingElement>();

            var lines = new List<IGeometry2d>();
            var first = s.OnLine(s.Points[0]);
            var last = s.OnLine(s.Points[s.Points.Count - 1]);
            lines.Add(new Line2d(first, last));

            double tick = TextHeight / 2;
            var tickDir = (s.Direction + s.Normal).Normalized() * (tick / 2);
            foreach (var p in s.Points)
            {
                var onLine = s.OnLine(p);
                double side = Math.Sign(s.Level - p.Dot(s.Normal));
                if (side == 0) side = 1;
                var start = p + s.Normal * (side * StartExtension);
                var end = onLine + s.Normal * (side * EndExtension);
                if ((end - start).Length > Tolerance.ZeroLength)
                    lines.Add(new Line2d(start, end));
                lines.Add(new Line2d(onLine - tickDir, onLine + tickDir));
            }

            var texts = new List<IGeometry2d>();
            for (int i = 0; i < s.Points.Count - 1; i++)
            {
                var a = s.OnLine(s.Points[i]);
                var b = s.OnLine(s.Points[i + 1]);
                var middle = new Point2d((a.X + b.X) / 2, (a.Y + b.Y) / 2);
                var textStyle = new TextStyle { Height = TextHeight, HJustification = HorizontalJustification, VJustification = VerticalJustification };
                texts.Add(new Text2d(FormatLength(s.Length(i)), new Frame2d(middle, s.Direction), textStyle));
            }

            return new List<IDrawingElement>
            {
                new DrawingElement(lines, Style?.Duplicate(), null),
                new DrawingElement(texts, Style?.Duplicate(), null),
            };
        }
    }

    // Dimensions the points given by the point generators (and the optional origin generator).
    public class Dimensions<T> : IDrawingGenerator<T>
    {
        public Dimensions(List<IPointGenerator<T>> pointGenerators, IDimGenerator dimGenerator, Vector2d direction, IPointGenerator<T> origin)
        {
            PointGenerators = pointGenerators;
            DimGenerator = dimGenerator;
            Direction = direction;
            Origin = origin;
        }

        public List<IPointGenerator<T>> PointGenerators { get; }
        public IDimGenerator DimGenerator { get; set; }
        public Vector2d Direction { get; set; }
        public IPointGenerator<T> Origin { get; set; }

        public IEnumerable<IDrawingElement> Generate(T item, ViewSettings view)
        {
            var points = PointGenerators.SelectMany(g => g.GetPoints(item, view) ?? new List<Point2d>()).ToList();
            var origin = Origin?.GetPoints(item, view)?.FirstOrDefault();
            return DimGenerator.Generate(points, Direction, origin);
        }
    }

    public static class DimensionsFactory
    {
        // The origin generator is optional (null).
        public static IDrawingGenerator Create(IEnumerable<IPointGenerator> pointGenerators, IDimGenerator dimGenerator, Vector2d direction, IPointGenerator origin)
        {
            var list = pointGenerators.Where(g => g != null).ToList<object>();
            var all = origin == null ? list : list.Concat(new object[] { origin });
            var subject = DrawingGenerators.GetCommonSubjectType(all, typeof(IPointGenerator<>));
            return TypedFactory.Build<IDrawingGenerator>(typeof(Dimensions<>), subject,
                TypedFactory.TypedList(typeof(IPointGenerator<>), subject, list), dimGenerator, direction, origin);
        }
    }
}
