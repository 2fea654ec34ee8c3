/*
 * Subclasses the core Pack_Param here, forwarding only the parameterless constructor.
 */
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class Pack_Param : RenraNex.GH.Core.Params.Pack_Param
    {
        public Pack_Param () : base()
        { }
    }
}
