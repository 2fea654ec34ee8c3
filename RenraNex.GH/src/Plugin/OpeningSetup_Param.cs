/*
 * Subclass of the core opening setup parameter that adds nothing; its constructor only calls the
 * base.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class OpeningSetup_Param : RenraNex.GH.Core.Params.OpeningSetup_Param
{
    public OpeningSetup_Param() : base()
    {
    }
}
