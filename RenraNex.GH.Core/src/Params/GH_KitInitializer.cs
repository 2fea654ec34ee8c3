/*
 * Wraps an IKitInitializer for Grasshopper data flow and is valid only while one is held;
 * Duplicate hands the same initializer instance to a new wrapper, and the text form is the
 * initializer's own ToString.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Stud.IO.Export.Ordering.Kits.Initializers;

namespace RenraNex.GH.Core.Params
{
    public class GH_KitInitializer : GH_Goo<IKitInitializer>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "Kit Initializer";
        public override string TypeDescription => "Kit Initializer";
        public GH_KitInitializer()
        {
        }
        public GH_KitInitializer(IKitInitializer kitInitializer)
        {
            Value = kitInitializer;
        }
        public override IGH_Goo Duplicate() => new GH_KitInitializer(Value);

        public override string? ToString() => Value.ToString();
    }
}
