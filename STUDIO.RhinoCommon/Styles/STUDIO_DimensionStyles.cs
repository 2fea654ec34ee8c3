// Dimension styles of the active document used for STUDIO tables and labels, found by name or created.
using Rhino;
using Rhino.DocObjects;

namespace STUDIO.RhinoCommon.Styles
{
    public static class STUDIO_DimensionStyles
    {
        // Table title: left-aligned text sitting on its base line.
        public static DimensionStyle TableTitle => Get("STUDIO_TableTitle", 0.15, TextHorizontalAlignment.Left, TextVerticalAlignment.Bottom);

        // Table cells: small text centred on its point.
        public static DimensionStyle Text_Small_Center => Get("STUDIO_Text_Small_Center", 0.08, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);

        // Table headers: a step larger than the cells, centred.
        public static DimensionStyle Text_SmallMedium_Center => Get("STUDIO_Text_SmallMedium_Center", 0.1, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);

        static DimensionStyle Get(string name, double textHeight, TextHorizontalAlignment h, TextVerticalAlignment v)
        {
            var styles = RhinoDoc.ActiveDoc.DimStyles;
            var style = styles.FindName(name);
            if (style != null) return style;
            styles.Add(new DimensionStyle { Name = name, TextHeight = textHeight, TextHorizontalAlignment = h, TextVerticalAlignment = v }, false);
            return styles.FindName(name);
        }
    }
}
