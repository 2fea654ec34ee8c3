// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
// Annotations are data: text, plane, style and the values set on them; text size is estimated from the height.
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public enum TextJustification
    {
        None = 0, 
        BottomLeft = 65537, MiddleLeft = 131073, 
        
    }
    public enum AnnotationType { Unset = 0, Aligned = 1, Text = 9 }

    [Serializable]
    public abstract class AnnotationBase : GeometryBase
    {
        DimensionStyle _style;
        public override ObjectType ObjectType => ObjectType.Annotation;
        public Plane Plane { get; set; } = Plane.WorldXY;
        public string PlainText { get; set; } = "";
        public Guid DimensionStyleId { get; set; }
        public DimensionStyle ParentDimensionStyle { get => _style; set { _style = value; if (value != null) DimensionStyleId = value.Id; } }
        public AnnotationType AnnotationType { get; protected set; }
        public double TextHeight { get; set; } = 1.0;
        public Font Font { get; set; } = new Font("Arial");
        public bool DrawForward { get; set; } = true;
        public TextHorizontalAlignment TextHorizontalAlignment { get; set; }
        public TextVerticalAlignment TextVerticalAlignment { get; set; }
        public double TextRotationRadians { get; set; }
        public double FormatWidth { get; set; }
        public bool TextIsWrapped { get; set; }
        /// <summary>Corners of the text box: width estimated as 0.6 x height per character, one line per text line.</summary>
        protected internal override IEnumerable<Point3d> BoundingPoints()
        {
            var lines = (PlainText ?? "").Split('\n');
            double w = Math.Max(1, lines.Max(l => l.Length)) * TextHeight * 0.6, h = lines.Length * TextHeight * 1.2;
            var p = Plane;
            yield return p.PointAt(0, 0); yield return p.PointAt(w, 0); yield return p.PointAt(w, h); yield return p.PointAt(0, h);
        }
        protected override void ApplyTransform(Transform xform) { var p = Plane; p.Transform(xform); Plane = p; }
        protected internal override bool MorphPoints(Func<Point3d, Point3d> f) { var p = Plane; p.Origin = f(p.Origin); Plane = p; return true; }
    }

    [Serializable]
    public class TextEntity : AnnotationBase
    {
        public TextEntity() { AnnotationType = AnnotationType.Text; }
        public TextJustification Justification { get; set; } = TextJustification.BottomLeft;
        public static TextEntity Create(string text, Plane plane, DimensionStyle style, bool wrapped, double rectWidth, double rotationRadians)
        {
            var t = new TextEntity { PlainText = text ?? "", Plane = plane, TextIsWrapped = wrapped, FormatWidth = rectWidth, TextRotationRadians = rotationRadians };
            if (style != null)
            {
                t.ParentDimensionStyle = style;
                t.TextHeight = style.TextHeight;
                t.Font = style.Font;
                t.TextHorizontalAlignment = style.TextHorizontalAlignment;
                t.TextVerticalAlignment = style.TextVerticalAlignment;
                t.DrawForward = style.DrawForward;
            }
            if (rotationRadians != 0) { var p = t.Plane; p.Rotate(rotationRadians, p.ZAxis); t.Plane = p; }
            return t;
        }
        public override GeometryBase Duplicate() => base.Duplicate();
    }

    [Serializable]
    public abstract class Dimension : AnnotationBase
    {
        protected virtual double GetDistance() => 0;
        public double NumericValue => GetDistance();
    }

    /// <summary>A linear dimension in its plane: two extension-line points and a point on the dimension line (plane coordinates).</summary>
    [Serializable]
    public class LinearDimension : Dimension
    {
        public LinearDimension() { AnnotationType = AnnotationType.Aligned; }
        public LinearDimension(Plane dimensionPlane, Point2d extensionLine1End, Point2d extensionLine2End, Point2d pointOnDimensionLine) : this()
        {
            Plane = dimensionPlane; ExtensionLine1End = extensionLine1End; ExtensionLine2End = extensionLine2End; DimensionLinePoint = pointOnDimensionLine;
        }
        public Point2d ExtensionLine1End { get; set; }
        public Point2d ExtensionLine2End { get; set; }
        public Point2d DimensionLinePoint { get; set; }
        /// <summary>Distance measured along the plane's X axis.</summary>
        protected override double GetDistance() => Math.Abs(ExtensionLine2End.X - ExtensionLine1End.X);
        protected internal override IEnumerable<Point3d> BoundingPoints()
        {
            var p = Plane;
            foreach (var q in new[] { ExtensionLine1End, ExtensionLine2End, DimensionLinePoint }) yield return p.PointAt(q.X, q.Y);
        }
    }

    /// <summary>A hatch: its plane, boundary loops and pattern settings.</summary>
    [Serializable]
    public class Hatch : GeometryBase
    {
        internal Curve Outer; internal List<Curve> Inner = new List<Curve>();
        public override ObjectType ObjectType => ObjectType.Hatch;
        public Plane Plane { get; set; } = Plane.WorldXY;
        public int PatternIndex { get; set; }
        public double PatternRotation { get; set; }
        public double PatternScale { get; set; } = 1.0;
        public Point3d BasePoint { get; set; }
        public static Hatch Create(Plane hatchPlane, Curve outerLoop, IEnumerable<Curve> innerLoops, int hatchPatternIndex, double rotationRadians, double scale)
        {
            if (outerLoop == null || !outerLoop.IsClosed) return null;
            return new Hatch { Plane = hatchPlane, Outer = outerLoop.DuplicateCurve(), Inner = innerLoops?.Where(c => c != null).Select(c => c.DuplicateCurve()).ToList() ?? new List<Curve>(), PatternIndex = hatchPatternIndex, PatternRotation = rotationRadians, PatternScale = scale };
        }
        /// <summary>One hatch per closed planar curve; curves lying inside another become its holes.</summary>
        public static Hatch[] Create(IEnumerable<Curve> curves, int hatchPatternIndex, double rotationRadians, double scale, double tolerance)
        {
            var breps = Brep.CreatePlanarBreps(curves, tolerance);
            if (breps == null) return Array.Empty<Hatch>();
            return breps.Select(b =>
            {
                var f = b.FaceList[0];
                return Create(f.FacePlane, new PolylineCurve(f.Outer), f.Holes.Select(h => (Curve)new PolylineCurve(h)), hatchPatternIndex, rotationRadians, scale);
            }).ToArray();
        }
        protected internal override IEnumerable<Point3d> BoundingPoints() => Outer?.Pts ?? Enumerable.Empty<Point3d>();
        protected override void ApplyTransform(Transform xform)
        {
            Outer?.Transform(xform); foreach (var c in Inner) c.Transform(xform);
            var p = Plane; p.Transform(xform); Plane = p; BasePoint = xform * BasePoint;
        }
        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            var h = (Hatch)source;
            Outer = h.Outer?.DuplicateCurve(); Inner = h.Inner.Select(c => c.DuplicateCurve()).ToList();
        }
    }
}
