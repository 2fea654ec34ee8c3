/*
 * Subclass of the core Pack parameter that adds nothing; its constructor only calls the base.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Pack_Param : RenraNex.GH.Core.Params.Pack_Param
{
    public Pack_Param() : base()
    {
    }
}
