/*
 * Subclasses the core Recipe_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class Recipe_Param : RenraNex.GH.Core.Params.Recipe_Param
    {
        public Recipe_Param () : base()
        { }
    }
}
