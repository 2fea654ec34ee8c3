// Decorations drawn at the start and/or end of a line (leader pointers).
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings.Style.LineDecorators
{
    public abstract class LineDecorator
    {
        protected LineDecorator(bool start, bool end, double size)
        {
            Start = start;
            End = end;
            Size = size;
        }

        public bool Start { get; set; }

        public bool End { get; set; }

        public double Size { get; set; }

        // The decoration geometry for the polyline (at least two points).
        public List<IGeometry2d> Decorate(Polyline2d line)
        {
            var result = new List<IGeometry2d>();
            var pts = line.Points;
            if (pts.Count < 2)
                return result;
            if (Start)
                result.AddRange(DecorateTip(pts[0], pts[1]));
            if (End)
                result.AddRange(DecorateTip(pts[pts.Count - 1], pts[pts.Count - 2]));
            return result;
        }

        // Geometry at the tip of a line whose previous point is `from`.
        protected abstract IEnumerable<IGeometry2d> DecorateTip(Point2d tip, Point2d from);
    }

    // A circle of diameter Size centred on the tip.
    public class CallOut : LineDecorator
    {
        public CallOut(bool start, bool end, double size) : base(start, end, size)
        {
        }

        protected override IEnumerable<IGeometry2d> DecorateTip(Point2d tip, Point2d from) =>
            new IGeometry2d[] { new Circle2d(tip.Duplicate(), Size / 2) };
    }

    // An open arrow head of length Size pointing at the tip (30 degrees to each side).
    public class OpenArrow : LineDecorator
    {
        public OpenArrow(bool start, bool end, double size) : base(start, end, size)
        {
        }

        protected override IEnumerable<IGeometry2d> DecorateTip(Point2d tip, Point2d from)
        {
            var back = from - tip;
            if (back.Length < Tolerance.ZeroLength)
                return Enumerable.Empty<IGeometry2d>();
            back = back.Normalized();
            var side = back.GetNormal();
            double along = Size * Math.Cos(Math.PI / 6), across = Size * Math.Sin(Math.PI / 6);
            return new IGeometry2d[]
            {
                new Line2d(tip.Duplicate(), tip + back * along + side * across),
                new Line2d(tip.Duplicate(), tip + back * along - side * across),
            };
        }
    }
}
