/*
 * Subclasses the core MemberSetup_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class MemberSetup_Param : RenraNex.GH.Core.Params.MemberSetup_Param
    {
        public MemberSetup_Param () : base()
        { }
    }
}
