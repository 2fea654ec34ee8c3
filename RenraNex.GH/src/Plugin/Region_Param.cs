/*
 * Subclass of the core region parameter that adds nothing; its constructor only calls the base.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class Region_Param : RenraNex.GH.Core.Params.Region_Param
{
    public Region_Param() : base()
    {
    }
}
