/*
 * Subclasses the core Guid_Param in this namespace, forwarding only the parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Params
{
    public class Guid_Param : RenraNex.GH.Core.Params.Guid_Param
    {
        public Guid_Param () : base()
        { }
    }
}
