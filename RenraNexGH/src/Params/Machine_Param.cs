/*
 * Subclasses the core Machine_Param in this namespace; it adds no members and forwards only the
 * parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Params
{
    public class Machine_Param : RenraNex.GH.Core.Params.Machine_Param
    {
        public Machine_Param () : base()
        { }
    }
}
