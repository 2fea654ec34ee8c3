/*
 * Subclasses the core MemberTransform_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class MemberTransform_Param : RenraNex.GH.Core.Params.MemberTransform_Param
    {
        public MemberTransform_Param () : base()
        { }
    }
}
