/*
 * Subclasses the core CSVRow_Param here, forwarding only the parameterless constructor.
 */
using Grasshopper.Kernel.Types;

namespace RenraNexGH.Params
{
    public class CSVRow_Param : RenraNex.GH.Core.Params.CSVRow_Param
    {
        public CSVRow_Param () : base()
        { }
    }
}
