/*
 * Subclasses the core ConnectionType_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class ConnectionType_Param : RenraNex.GH.Core.Params.ConnectionType_Param
    {
        public ConnectionType_Param () : base()
        { }
    }
}
