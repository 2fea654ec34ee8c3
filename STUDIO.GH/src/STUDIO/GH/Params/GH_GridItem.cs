/*
 * Wraps an IGridItem from the layout geometry as Grasshopper goo. It is valid when an item is
 * present.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Geometry.Layout;

namespace STUDIO.GH.Params
{
    public class GH_GridItem: GH_Goo<IGridItem>
    {
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => "GridItem";
        public override string TypeDescription => "Grid Item";

        #endregion

        #region Constructors

        public GH_GridItem() : base() { }
        public GH_GridItem(IGridItem gridItem) : base(gridItem) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            // The copy wraps the same IGridItem reference, so any change made through one
            // wrapper's Value object is seen through the other.
            return new GH_GridItem(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion
    }
}
