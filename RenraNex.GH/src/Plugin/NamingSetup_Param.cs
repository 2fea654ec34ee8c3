/*
 * Subclass of the core naming setup parameter that adds nothing; its constructor only calls the
 * base.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class NamingSetup_Param : RenraNex.GH.Core.Params.NamingSetup_Param
{
    public NamingSetup_Param() : base()
    {
    }
}
