/*
 * Subclasses the core Ray_Param in this namespace, forwarding only the parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class Ray_Param : RenraNex.GH.Core.Params.Ray_Param
    {
        public Ray_Param () : base()
        { }
    }
}
