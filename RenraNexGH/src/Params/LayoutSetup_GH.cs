/*
 * Wraps a LayoutSetup as Grasshopper data. Duplicate wraps whatever the setup's own Duplicate call
 * returns instead of the same instance, and ToString passes through to the setup.
 */
using Grasshopper.Kernel.Types;
using STUDIO.RhinoCommon.Drawing;

namespace RenraNexGH.Params
{
    public class LayoutSetup_GH : GH_Goo<LayoutSetup>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Layout Setup";

        public override string TypeDescription => "Setup for a layout to be drawn";

        public LayoutSetup_GH() { }

        public LayoutSetup_GH(LayoutSetup layoutSetup)
        {
            Value = layoutSetup;
        }

        public override IGH_Goo Duplicate() => new LayoutSetup_GH(Value.Duplicate());

        public override string ToString() => Value.ToString();
    }
}
