// Text, leader and dimension annotations in 2d and 3d.
using System.Text.Json.Serialization;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;

namespace STUDIO.Core.Geometry
{
    // Decision: text has no font metrics here; its box is estimated as 0.6 x height per character
    // and 1.2 x height per line (height 1 when the style has none), placed by the justification
    // around the text origin (default left, bottom).
    internal static class TextBounds
    {
        /// <summary>
        /// Builds the box from the character count of the longest line and the number of lines. For
        /// "AB\nCDE" at height 2: w = 0.6 * 2 * 3 = 3.6 and ht = 2 + 1.2 * 2 * 1 = 4.4. With Center
        /// and Top justification this gives U [-1.8, 1.8] and V [-4.4, 0].
        /// </summary>
        public static Rectangle2d Get(string content, TextStyle style, Point2d origin, Vector2d xAxis)
        {
            double h = style?.Height ?? 1;
            // Null content becomes empty, and splitting an empty string yields one empty line. So
            // Max never sees an empty sequence, and the box has width 0 and height h.
            var lines = (content ?? string.Empty).Split('\n');
            double w = 0.6 * h * lines.Max(l => l.Length);
            double ht = h + 1.2 * h * (lines.Length - 1);
            double u0 = style?.HJustification == HorizontalJustification.Center ? -w / 2 : style?.HJustification == HorizontalJustification.Right ? -w : 0;
            double v0 = style?.VJustification == VerticalJustification.Middle ? -ht / 2 : style?.VJustification == VerticalJustification.Top ? -ht : 0;
            return new Rectangle2d(origin, xAxis, new Domain(u0, u0 + w), new Domain(v0, v0 + ht));
        }
    }

    public class Text2d : IGeometry2d
    {
        public string Content { get; set; }
        public Frame2d Frame { get; set; }
        public TextStyle TextStyle { get; set; }

        public Text2d() { }

        public Text2d(string content, Frame2d frame, TextStyle textStyle)
        {
            Content = content; Frame = frame; TextStyle = textStyle;
        }

        /// <summary>
        /// The box is in the 2d coordinates the frame lives in, placed at Frame.Origin and turned
        /// by Frame.XAxis, so Frame must be set.
        /// </summary>
        public Rectangle2d GetTextBounds() => TextBounds.Get(Content, TextStyle, Frame.Origin, Frame.XAxis);

        public Text3d To3d(Plane plane) => new Text3d(Content, Frame.ToPlane3d(plane ?? Plane.XY), TextStyle);

        /// <summary>
        /// The origin and axis are transformed through Duplicate results and put into a new
        /// Frame2d. The height is scaled on the result of TextStyle.Duplicate(), not on the style
        /// object held before the call. A null style or null height is not scaled, so its bounds
        /// keep the default height 1 whatever the transform.
        /// </summary>
        public void Transform(Transform2d t)
        {
            var o = Frame.Origin.Duplicate(); o.Transform(t);
            var x = Frame.XAxis.Duplicate(); x.Transform(t);
            Frame = new Frame2d(o, x);
            if (TextStyle?.Height != null)
            {
                TextStyle = TextStyle.Duplicate();
                TextStyle.Height *= t.Scale;
            }
        }
    }

    public class Text3d : IGeometry3d
    {
        public string Content { get; set; }
        public Plane Plane { get; set; }
        public TextStyle TextStyle { get; set; }

        public Text3d() { }

        public Text3d(string content, Plane plane, TextStyle textStyle)
        {
            Content = content; Plane = plane; TextStyle = textStyle;
        }

        // In the text plane's own coordinates.
        public Rectangle2d GetTextBounds() => TextBounds.Get(Content, TextStyle, Point2d.Origin, Vector2d.WorldX);

        /// <summary>
        /// Content is a string and is passed as is. Plane and TextStyle go through Duplicate, with
        /// a null style staying null.
        /// </summary>
        public Text3d Duplicate() => new Text3d(Content, Plane.Duplicate(), TextStyle?.Duplicate());

        /// <summary>
        /// The copy of Plane.X is taken before Plane itself is transformed, so it is transformed
        /// once. Its new length is then the height factor: a unit X axis under a uniform scale of 2
        /// gives a magnitude of 2, so height 5 becomes 10.
        /// </summary>
        public void Transform(Transform transform)
        {
            var x = Plane.X.Duplicate(); x.Transform(transform);
            Plane.Transform(transform);
            if (TextStyle?.Height != null)
            {
                TextStyle = TextStyle.Duplicate();
                TextStyle.Height *= x.Magnitude;
            }
        }
    }

    // One leader pointer: the points from the text towards the tip (the last point).
    public class LeaderPointer3d
    {
        public List<Point3d> Points { get; set; } = new List<Point3d>();

        public LeaderPointer3d() { }

        public LeaderPointer3d(IEnumerable<Point3d> points) { Points = points.ToList(); }
    }

    // Text with pointers; each pointer is drawn from the middle of the nearer side (left or right)
    // of the text box through its points.
    public class Leader3d : IGeometry3d, IBoundable3d
    {
        public Text3d Text { get; set; }
        public List<LeaderPointer3d> Pointers { get; set; } = new List<LeaderPointer3d>();

        public Leader3d() { }

        public Leader3d(Text3d text, List<LeaderPointer3d> pointers)
        {
            Text = text; Pointers = pointers ?? new List<LeaderPointer3d>();
        }

        /// <summary>
        /// The params array becomes a new list inside a new pointer, but the Point3d objects
        /// themselves are the caller's.
        /// </summary>
        public void AddPointer(params Point3d[] points) => Pointers.Add(new LeaderPointer3d(points));

        /// <summary>
        /// Works in the text plane: the midpoints of the left and right box edges are mapped to
        /// world by Plane.Orient. Each pointer starts at whichever midpoint is nearer its first
        /// point, and ties go to the left. For bounds U [0, 6] and V [0, 2], the candidates are
        /// plane points (0, 1) and (6, 1). Pointers with no points are skipped, so the result can
        /// be shorter than Pointers.
        /// </summary>
        public List<Polyline> BuildPointers()
        {
            var bounds = Text.GetTextBounds();
            double vm = (bounds.V.Min + bounds.V.Max) / 2;
            var left = Text.Plane.Orient(new Point3d(bounds.U.Min, vm, 0));
            var right = Text.Plane.Orient(new Point3d(bounds.U.Max, vm, 0));
            return Pointers.Where(p => p.Points.Count > 0).Select(p =>
            {
                var start = left.DistanceTo(p.Points[0]) <= right.DistanceTo(p.Points[0]) ? left : right;
                return new Polyline(new[] { (Triple)start }.Concat(p.Points));
            }).ToList();
        }

        public Box GetBoundingBox(Plane plane)
        {
            // The four text-box corners sit at z 0 in the text plane. Together with every pointer
            // point they are fitted in the given plane. The start points from BuildPointers lie on
            // the text box edges, so they need no separate handling.
            var corners = Text.GetTextBounds().Corners.Select(c => Text.Plane.Orient(new Point3d(c.X, c.Y, 0)));
            return new Box(corners.Concat(Pointers.SelectMany(p => p.Points)), plane);
        }

        /// <summary>
        /// Every pointer point is duplicated, so the copy shares no points with this leader.
        /// </summary>
        public Leader3d Duplicate() => new Leader3d(Text.Duplicate(), Pointers.Select(p => new LeaderPointer3d(p.Points.Select(q => q.Duplicate()))).ToList());

        public void Transform(Transform transform)
        {
            Text.Transform(transform);
            // Pointer points are transformed in place, so any caller holding those Point3d objects
            // sees the change.
            foreach (var p in Pointers.SelectMany(p => p.Points)) p.Transform(transform);
        }
    }

    public class Leader2d : IGeometry2d
    {
        public Text2d Text { get; set; }
        public List<List<Point2d>> Pointers { get; set; } = new List<List<Point2d>>();

        public Leader2d() { }

        public Leader2d(Text2d text, List<List<Point2d>> pointers)
        {
            Text = text; Pointers = pointers ?? new List<List<Point2d>>();
        }

        /// <summary>
        /// Same choice as Leader3d.BuildPointers, but the edge midpoints come straight from the 2d
        /// rectangle through GetPoint, with no plane mapping.
        /// </summary>
        public List<Polyline2d> BuildPointers()
        {
            var b = Text.GetTextBounds();
            double vm = (b.V.Min + b.V.Max) / 2;
            var left = b.GetPoint(b.U.Min, vm);
            var right = b.GetPoint(b.U.Max, vm);
            return Pointers.Where(p => p.Count > 0).Select(p =>
            {
                var start = left.DistanceTo(p[0]) <= right.DistanceTo(p[0]) ? left : right;
                return new Polyline2d(new[] { start }.Concat(p));
            }).ToList();
        }

        public void Transform(Transform2d t)
        {
            Text.Transform(t);
            // The point lists stay the same objects, and each point is changed in place.
            foreach (var p in Pointers.SelectMany(p => p)) p.Transform(t);
        }
    }

    // A linear dimension measuring PointA to PointB along Direction, with its line through DimLinePoint.
    public class LinearDimension2d : IGeometry2d
    {
        public Point2d PointA { get; set; }
        public Point2d PointB { get; set; }
        public Point2d DimLinePoint { get; set; }
        public Vector2d Direction { get; set; }

        public LinearDimension2d() { }

        public LinearDimension2d(Point2d pointA, Point2d pointB, Point2d dimLinePoint, Vector2d direction)
        {
            PointA = pointA; PointB = pointB; DimLinePoint = dimLinePoint; Direction = direction;
        }

        public void Transform(Transform2d t)
        {
            // All four members are changed in place, and Direction goes through the same transform
            // as the points.
            PointA.Transform(t); PointB.Transform(t); DimLinePoint.Transform(t); Direction.Transform(t);
        }
    }
}
