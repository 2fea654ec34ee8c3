/*
 * Plain goo wrapper for an extendable detail setup with no custom casts. Duplicate wraps the same
 * setup instance, and ToString uses the setup's own text.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Stud.Functions.AddExtendableDetails;

namespace RenraNex.GH.Core.Params
{
    public class GH_ExtendableDetailSetup : GH_Goo<ExtendableDetailSetup>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Extendable Detail Setup";

        public override string TypeDescription => "Extendable Detail Setup";

        public GH_ExtendableDetailSetup() { }
        public GH_ExtendableDetailSetup(ExtendableDetailSetup setup) { Value = setup; }
        public override IGH_Goo Duplicate()
        {
            return new GH_ExtendableDetailSetup(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

}
