/*
 * Three vertical alignment options, ordered top to bottom, valued 0 to 2.
 */
namespace STUDIO.RhinoCommon.Drawings;

public enum GridVerticalAlignment
{
    Top = 0,
    Middle = 1,
    Bottom = 2,
}
