/*
 * Subclasses the core Member_Param in this namespace; it adds no members and forwards only the
 * parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNexGH.Attributes;

namespace RenraNexGH.Params
{
    public class Member_Param : RenraNex.GH.Core.Params.Member_Param
    {
        public Member_Param () : base()
        { }
    }
}
