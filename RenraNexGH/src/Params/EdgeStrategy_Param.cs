/*
 * Subclasses the core EdgeStrategy_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class EdgeStrategy_Param : RenraNex.GH.Core.Params.EdgeStrategy_Param
    {
        public EdgeStrategy_Param () : base()
        { }
    }
}
