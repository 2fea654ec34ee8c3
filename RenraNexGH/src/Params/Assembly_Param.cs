/*
 * Subclasses the core Assembly_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class Assembly_Param : RenraNex.GH.Core.Params.Assembly_Param
    {
        public Assembly_Param () : base()
        { }
    }
}
