// Text justification. The upper-case CENTER / MIDDLE are aliases that some callers spell.
namespace STUDIO.Core.Drawings.Objects
{
    public enum HorizontalJustification
    {
        Left = 0,
        Center = 1,
        Right = 2,
        CENTER = Center,
    }

    public enum VerticalJustification
    {
        Top = 0,
        Middle = 1,
        Bottom = 2,
        Base = 3,
        MIDDLE = Middle,
    }
}
