/*
 * Subclasses the core Condition_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class Condition_Param : RenraNex.GH.Core.Params.Condition_Param
    {
        public Condition_Param () : base()
        { }

    }
}
