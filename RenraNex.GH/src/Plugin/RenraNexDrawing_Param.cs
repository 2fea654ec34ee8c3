/*
 * Subclass of the core drawing parameter that adds nothing; its constructor only calls the base.
 */
using Grasshopper.Kernel;
using STUDIO.GH;

namespace RenraNex.GH.Plugin;

public class RenraNexDrawing_Param : RenraNex.GH.Core.Params.RenraNexDrawing_Param
{
    public RenraNexDrawing_Param() : base()
    {
    }
}
