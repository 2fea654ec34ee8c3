/*
 * Converts between the member X/Y justification enums and Revit's structural Z/Y justification
 * enums. Member X corresponds to Revit Z, and member Y to Revit Y. Named values map back and forth
 * as inverses, and unlisted inputs fall back to defaults.
 */
using RenraNex.Members;
using Structure = Autodesk.Revit.DB.Structure;

namespace RenraNex.Revit.Utilities;

public static class JustificationHelpers
{
    /// <summary>
    /// Left becomes Bottom and Right becomes Top. Unlisted values also become Bottom, which maps
    /// back to Left.
    /// </summary>
    public static Structure.ZJustification ToRevitZJustification(this XJustification justification)
    {
        return justification switch
        {
            XJustification.Left => Structure.ZJustification.Bottom,
            XJustification.Right => Structure.ZJustification.Top,
            XJustification.Center => Structure.ZJustification.Center,
            _ => Structure.ZJustification.Bottom
        };
    }
    
    /// <summary>
    /// The axis is flipped: member Bottom maps to Revit Right and Top to Left. Unlisted values
    /// become Center.
    /// </summary>
    public static Structure.YJustification ToRevitYJustification(this YJustification justification)
    {
        return justification switch
        {
            YJustification.Bottom => Structure.YJustification.Right,
            YJustification.Top => Structure.YJustification.Left,
            YJustification.Middle => Structure.YJustification.Center,
            _ => Structure.YJustification.Center
        };
    }
    
    /// <summary>
    /// Origin has no member counterpart and becomes Center, so Origin → Center →
    /// ZJustification.Center does not round-trip.
    /// </summary>
    public static XJustification ToSFXJustification(this Structure.ZJustification justification)
    {
        return justification switch
        {
            Structure.ZJustification.Bottom => XJustification.Left,
            Structure.ZJustification.Top => XJustification.Right,
            Structure.ZJustification.Center => XJustification.Center,
            Structure.ZJustification.Origin => XJustification.Center,
            _ => XJustification.Left
        };
    }
    
    /// <summary>
    /// Origin likewise becomes Middle, which returns as Revit Center.
    /// </summary>
    public static YJustification ToSFYJustification(this Structure.YJustification justification)
    {
        return justification switch
        {
            Structure.YJustification.Right => YJustification.Bottom,
            Structure.YJustification.Left => YJustification.Top,
            Structure.YJustification.Center => YJustification.Middle,
            Structure.YJustification.Origin => YJustification.Middle,
            _ => YJustification.Middle
        };
    }
}
