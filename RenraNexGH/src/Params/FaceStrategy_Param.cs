/*
 * Subclasses the core FaceStrategy_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class FaceStrategy_Param : RenraNex.GH.Core.Params.FaceStrategy_Param
    {
        public FaceStrategy_Param () : base()
        { }
    }
}
