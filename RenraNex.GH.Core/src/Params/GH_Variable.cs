/*
 * Wraps an IVariable as Grasshopper goo, counting it as valid only when a variable is present.
 */
using STUDIO.Core.Algorithms.Csp;

namespace RenraNex.GH.Core.Params
{
    public class GH_Variable : Grasshopper.Kernel.Types.GH_Goo<IVariable>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Variable";

        public override string TypeDescription => "CSP Variable";

        public GH_Variable()
        {

        }

        public GH_Variable(IVariable variable)
        {
            Value = variable;
        }

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
        {
            // The new wrapper holds the same variable reference, so the variable is not copied.
            return new GH_Variable(Value);
        }

        public override string ToString()
        {
            // A null variable prints as "Null Variable".
            return Value?.ToString() ?? "Null " + TypeName;
        }
    }
}
