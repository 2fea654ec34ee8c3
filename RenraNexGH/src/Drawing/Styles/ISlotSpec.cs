using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry.Units;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Drawing.Styles
{
    // Define metadata for one "slot"
    public interface ISlotSpec
    {
        string Name { get; }         // e.g. "Line Width", "Alignment", "Start Length"
        string Nick { get; }         // e.g. "LineWidth", "TextAlign", "FromStart"
        string Description { get; }  // e.g. "Width of the assembly member line, in sheet-space."
        string Category { get; }     // e.g. "Graphics", "Text", "Dimension-Left"

        /// <summary>
        /// Lets a slot be found by either its display name or its nickname, so either form can
        /// identify the same setting.
        /// </summary>
        bool Matches(string nameOrNick);

        // Create a Grasshopper parameter matching the specified IO
        IGH_Param CreateParam();

        /// <summary>
        /// Applies the given spec with the defined value to the given style. May throw parse/validation exceptions
        /// </summary>
        bool TryApply(IGH_DataAccess DA, int ghIndex, ElementStyle style);
    }
}
