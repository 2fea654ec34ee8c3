/*
 * Subclasses the core CSV_Param in this namespace, forwarding only the parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class CSV_Param : RenraNex.GH.Core.Params.CSV_Param
    {
        public CSV_Param () : base()
        { }
    }
}
