/*
 * Untyped Grasshopper wrapper for ICondition. Duplicate shares the same condition instance instead
 * of copying it. GH_Condition<T> converts into and out of this class.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Conditions;

namespace RenraNexGH
{
    public class GH_Condition : GH_Goo<ICondition>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Condition";

        public override string TypeDescription => "RenraNex object condition";

        public GH_Condition() { }

        public GH_Condition(ICondition condition) { Value = condition; }

        public override IGH_Goo Duplicate() { return new GH_Condition(Value); }

        public override string ToString() { return Value.ToString(); }
    }
}
