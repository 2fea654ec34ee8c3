// Text style; unset (null) values are filled by the generator or the renderer's defaults.
using STUDIO.Core.Drawings.Objects;

namespace STUDIO.Core.Drawings.Style
{
    public class TextStyle
    {
        public double? Height { get; set; }

        public HorizontalJustification? HJustification { get; set; }

        public VerticalJustification? VJustification { get; set; }

        public string Font { get; set; }

        public TextStyle Duplicate() => (TextStyle)MemberwiseClone();

        public override string ToString() => $"TextStyle(Height {Height}, {HJustification}, {VJustification}, {Font})";
    }
}
