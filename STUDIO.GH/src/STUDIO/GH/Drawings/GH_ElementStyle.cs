/*
 * Grasshopper wrappers that let ElementStyle and TextStyle values flow through params. Each is
 * valid only with a non-null value, and duplicating calls the style's own Duplicate method.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Drawings.Style;

namespace STUDIO.GH.Drawings
{
    public class GH_ElementStyle : GH_Goo<ElementStyle>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Element Style";

        public override string TypeDescription => "STUDIO Element Style";

        public GH_ElementStyle()
        {
        }

        public GH_ElementStyle(ElementStyle style)
        {
            Value = style;
        }

        public override IGH_Goo Duplicate()
        {
            // Calls Value.Duplicate directly, so it needs a non-null style.
            return new GH_ElementStyle(Value.Duplicate());
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
    /// <summary>
    /// Follows the same pattern as GH_ElementStyle, for TextStyle values.
    /// </summary>
    public class GH_TextStyle : GH_Goo<TextStyle>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Text Style";

        public override string TypeDescription => "STUDIO Text Style";

        public GH_TextStyle()
        {
        }

        public GH_TextStyle(TextStyle style)
        {
            Value = style;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_TextStyle(Value.Duplicate());
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
