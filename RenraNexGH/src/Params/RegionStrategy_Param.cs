/*
 * Subclasses the core RegionStrategy_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class RegionStrategy_Param : RenraNex.GH.Core.Params.RegionStrategy_Param
    {
        public RegionStrategy_Param () : base()
        { }
    }
}
