/*
 * Wraps an IGridItem as Grasshopper goo. Duplicate shares the same grid item instead of copying
 * it, and the displayed text comes from the item's own ToString.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Geometry.Layout;

namespace RenraNexGH
{
    public class GH_GridItem : GH_Goo<IGridItem>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "GridItem";

        public override string TypeDescription => "Grid Item";
        
        public GH_GridItem() : base() { }

        public GH_GridItem(IGridItem gridItem) : base() { Value = gridItem; }

        public override IGH_Goo Duplicate() { return new GH_GridItem(Value); }

        public override string ToString() { return Value.ToString(); }
    }
}
