/*
 * Wraps a LayoutSetup, the setup a layout is drawn from, as Grasshopper goo. Validity only checks
 * that a setup is present.
 */
using Grasshopper.Kernel.Types;

using STUDIO.RhinoCommon.Drawings;

namespace STUDIO.GH.Params
{
    public class GH_LayoutSetup: GH_Goo<LayoutSetup>
    {
        #region Properties

        public override bool IsValid => Value != null;
        public override string TypeName => "Layout Setup";
        public override string TypeDescription => "Setup for a layout to be drawn";

        #endregion

        #region Constructors

        public GH_LayoutSetup() : base() { }
        public GH_LayoutSetup(LayoutSetup layoutSetup) : base(layoutSetup) { }

        #endregion

        #region Methods

        public override IGH_Goo Duplicate()
        {
            // Asks the LayoutSetup for its own duplicate instead of sharing the reference, unlike
            // the grid item and generator wrappers.
            return new GH_LayoutSetup(Value.Duplicate());
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion
    }
}
