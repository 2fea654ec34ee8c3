/*
 * Wraps an IGridItem as Grasshopper data. Duplicate makes a new wrapper around the same item
 * rather than a copy of it, and ToString passes through to the item.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Layout;

namespace RenraNexGH.Params
{
    public class GridItem_GH : GH_Goo<IGridItem>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "GridItem";

        public override string TypeDescription => "Grid Item";

        public GridItem_GH() { }

        public GridItem_GH(IGridItem gridItem)
        {
            Value = gridItem;
        }

        public override IGH_Goo Duplicate() => new GridItem_GH(Value);

        public override string ToString() => Value.ToString();
    }
}
