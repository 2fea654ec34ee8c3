/*
 * Three horizontal alignment options with explicit values 0 to 2.
 */
namespace STUDIO.RhinoCommon.Drawings;

public enum GridHorizontalAlignment
{
    Left = 0,
    Center = 1,
    Right = 2,
}
