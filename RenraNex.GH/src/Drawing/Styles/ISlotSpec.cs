/*
 * Contract for one style slot: it is found by name or nickname, creates its own Grasshopper
 * parameter, and applies the value read at a given input index to an ElementStyle.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Style;

namespace RenraNex.GH.Drawing.Styles
{
    public interface ISlotSpec
    {
        string Name { get; }
        string Nick { get; }
        string Description { get; }
        string Category { get; }

        bool Matches(string nameOrNick);
        IGH_Param CreateParam();
        bool TryApply(IGH_DataAccess DA, int ghIndex, ElementStyle style);
    }
}
