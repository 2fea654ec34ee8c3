/*
 * Subclasses the core Frame_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class Frame_Param : RenraNex.GH.Core.Params.Frame_Param
    {
        public Frame_Param () : base()
        { }
    }

}
