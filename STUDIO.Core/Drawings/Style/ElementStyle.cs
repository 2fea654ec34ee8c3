// Style of a drawing element. Every value is optional (null = not set) so styles can be layered:
// Overlay lets the set values of an upper style win over this one's.
using System.Drawing;

namespace STUDIO.Core.Drawings.Style
{
    public class ElementStyle
    {
        // Name of a style registered with the style resolver; its values fill the unset ones here.
        public string StyleRef { get; set; }

        public string DimensionStyleRef { get; set; }

        public string Layer { get; set; }

        // Draw order: higher draws later.
        public int? ZIndex { get; set; }

        public string StrokePatternRef { get; set; }

        public Color? StrokeColor { get; set; }

        // Stroke width in model units.
        public double? StrokeWidth { get; set; }

        public Color? FillColor { get; set; }

        public string HatchPattern { get; set; }

        // Hatch rotation in degrees.
        public double? HatchRotation { get; set; }

        public double? HatchScale { get; set; }

        public ElementStyle Duplicate() => (ElementStyle)MemberwiseClone();

        // A new style: the set values of `top` win, the others come from this style.
        public ElementStyle Overlay(ElementStyle top)
        {
            if (top == null)
                return Duplicate();
            return new ElementStyle
            {
                StyleRef = top.StyleRef ?? StyleRef,
                DimensionStyleRef = top.DimensionStyleRef ?? DimensionStyleRef,
                Layer = top.Layer ?? Layer,
                ZIndex = top.ZIndex ?? ZIndex,
                StrokePatternRef = top.StrokePatternRef ?? StrokePatternRef,
                StrokeColor = top.StrokeColor ?? StrokeColor,
                StrokeWidth = top.StrokeWidth ?? StrokeWidth,
                FillColor = top.FillColor ?? FillColor,
                HatchPattern = top.HatchPattern ?? HatchPattern,
                HatchRotation = top.HatchRotation ?? HatchRotation,
                HatchScale = top.HatchScale ?? HatchScale,
            };
        }

        public override string ToString() =>
            $"ElementStyle({StyleRef ?? "-"}, layer {Layer ?? "-"}, z {ZIndex?.ToString() ?? "-"}, stroke {StrokeColor?.Name ?? "-"} {StrokeWidth?.ToString() ?? "-"}, fill {FillColor?.Name ?? "-"}, hatch {HatchPattern ?? "-"})";
    }
}
