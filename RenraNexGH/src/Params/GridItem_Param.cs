/*
 * Subclasses the core GridItem_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class GridItem_Param : RenraNex.GH.Core.Params.GridItem_Param
    {
        public GridItem_Param () : base()
        { }
    }
}
