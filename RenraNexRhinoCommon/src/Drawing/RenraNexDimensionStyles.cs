/*
 * Supplies annotation styles for member-type and assembly labels by getting or creating them by
 * name in the active Rhino document's dimension style table. Each method looks up its style name,
 * builds and adds a style only when none is found, then looks it up again so callers receive the
 * document's stored entry. A style already in the table is returned as found, without its settings
 * being reapplied.
 */
using Rhino.DocObjects;

using RenraNex.Members;
using RenraNex.Projects;

using STUDIO.Core.Geometry.Units;
using STUDIO.RhinoCommon.Extensions;

using System.Drawing;

namespace RenraNexRhinoCommon.Drawing;
public static class RenraNexDimensionStyles
{
    /// <summary>
    /// Read fresh on each access, so styles go into whichever document is active when the call is
    /// made.
    /// </summary>
    private static Rhino.DocObjects.Tables.DimStyleTable DocDimStyles
    {
        get
        {
            return Rhino.RhinoDoc.ActiveDoc.DimStyles;
        }
    }
    public static DimensionStyle MemberTypeLabel(IMemberType memberType)
    {
        // There is one style per member type name, so types sharing a name share a style, sized by
        // whichever type created it first.
        string dimStyleName = $"RenraNex::MemberLabel::{memberType.Name}";

        DimensionStyle dimStyle = DocDimStyles.FindName(dimStyleName);

        if (dimStyle == null)
        {
            dimStyle = new();
            dimStyle.Name = dimStyleName;
            // Text height follows the member type's Height, taken as document units.
            dimStyle.TextHeight = memberType.Height;
            dimStyle.TextVerticalAlignment = TextVerticalAlignment.Middle;
            dimStyle.TextHorizontalAlignment = TextHorizontalAlignment.Left;

            dimStyle.DrawTextMask = true;
            dimStyle.MaskColor = Color.FromArgb(255, 255, 255, 255);
            dimStyle.MaskColorSource = DimensionStyle.MaskType.MaskColor;
            dimStyle.MaskFrameType = DimensionStyle.MaskFrame.CapsuleFrame;
            dimStyle.MaskOffset = 0.1;
            dimStyle.DimensionScale = 1;

            DocDimStyles.Add(dimStyle, false);
            // Fetching again returns the table's entry rather than the unattached local object.
            dimStyle = DocDimStyles.FindName(dimStyleName);
        }

        return dimStyle;
    }

    public static DimensionStyle AssemblyLabel()
    {
        LengthUnits studioUnits = Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem.ToStudioUnits();
        // Six inches expressed in model units, for example 152.4 in a millimetre model.
        double height = LengthUnitHelpers.ConvertLength(6, LengthUnits.Inches, studioUnits);

        string dimStyleName = $"RenraNexDisplay::AssemblyLabel";

        DimensionStyle dimStyle = DocDimStyles.FindName(dimStyleName);

        if (dimStyle == null)
        {
            dimStyle = new();
            dimStyle.Name = dimStyleName;
            dimStyle.TextHeight = height;
            dimStyle.TextVerticalAlignment = TextVerticalAlignment.Bottom;
            dimStyle.TextHorizontalAlignment = TextHorizontalAlignment.Left;
            dimStyle.TextOrientation = TextOrientation.InPlane;
            dimStyle.DrawTextMask = true;
            dimStyle.MaskColorSource = DimensionStyle.MaskType.MaskColor;
            dimStyle.MaskColor = Color.FromArgb(200, 255, 255, 255);
            dimStyle.DrawForward = false;

            DocDimStyles.Add(dimStyle, false);
            dimStyle = DocDimStyles.FindName(dimStyleName);
        }

        return dimStyle;
    }
}
