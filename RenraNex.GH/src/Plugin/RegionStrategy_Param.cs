/*
 * Subclass of the core region strategy parameter that adds nothing; its constructor only calls the
 * base.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class RegionStrategy_Param : RenraNex.GH.Core.Params.RegionStrategy_Param
{
    public RegionStrategy_Param() : base()
    {
    }
}
