/*
 * Wraps an IConstraint so Grasshopper can pass it between components, counting it as valid only
 * when a constraint is present.
 */
using STUDIO.Core.Algorithms.Csp;

namespace RenraNex.GH.Core.Params
{
    public class GH_Constraint : Grasshopper.Kernel.Types.GH_Goo<IConstraint>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Constraint";

        public override string TypeDescription => "CSP Constraint";

        public GH_Constraint()
        {

        }

        public GH_Constraint(IConstraint constraint)
        {
            Value = constraint;
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            // The new wrapper holds the same constraint reference, so the constraint is not
            // copied.
            return new GH_Constraint(Value);
        }

        public override string ToString()
        {
            // A null constraint prints as "Null Constraint".
            return Value?.ToString() ?? "Null " + TypeName;
        }
    }
}
