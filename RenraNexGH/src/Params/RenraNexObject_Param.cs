/*
 * Subclasses the core RenraNexObject_Param in this namespace; it adds no members and forwards only
 * the parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Params
{
    public class RenraNexObject_Param : RenraNex.GH.Core.Params.RenraNexObject_Param
    {
        public RenraNexObject_Param () : base()
        { }
    }
}
