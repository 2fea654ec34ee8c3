/*
 * Subclasses the core MemberType_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class MemberType_Param : RenraNex.GH.Core.Params.MemberType_Param
    {
        public MemberType_Param () : base()
        { }
    }
}
