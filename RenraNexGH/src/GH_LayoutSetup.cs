/*
 * Wraps a LayoutSetup as Grasshopper goo for drawing layouts. Duplicate copies the setup through
 * LayoutSetup.Duplicate, so downstream changes stay separate, and the displayed text comes from
 * the setup's ToString.
 */
using Grasshopper.Kernel.Types;
using STUDIO.RhinoCommon.Drawing;

namespace RenraNexGH
{
    public class GH_LayoutSetup : GH_Goo<LayoutSetup>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Layout Setup";

        public override string TypeDescription => "Setup for a layout to be drawn";

        public GH_LayoutSetup() : base() { }

        public GH_LayoutSetup(LayoutSetup layoutSetup) : base() { Value = layoutSetup; }

        public override IGH_Goo Duplicate() { return new GH_LayoutSetup(Value.Duplicate()); }

        public override string ToString() { return Value.ToString(); }
    }
}
