/*
 * Subclasses the core RenraNexDrawing_Param in this namespace, forwarding only the parameterless
 * constructor.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Params
{
    public class RenraNexDrawing_Param : RenraNex.GH.Core.Params.RenraNexDrawing_Param
    {
        public RenraNexDrawing_Param() : base()
        { }
    }
}
