/*
 * Wraps an IGridItem as Grasshopper goo, valid whenever a grid item is present. Duplicate creates
 * a new wrapper around the same item instead of copying it, and ToString returns the item's text.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Drawings;
using STUDIO.Core.Properties.Tables;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RH = Rhino;
using STUDIO.Core.Geometry.Layout;


namespace RenraNex.GH.Core.Params
{
    public class GH_GridItem : GH_Goo<IGridItem>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "GridItem";
        public override string TypeDescription => "Grid Item";

        public GH_GridItem() { }

        public GH_GridItem(IGridItem gridItem)
        {
            Value = gridItem;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_GridItem(Value);
        }
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
