/*
 * Subclass of the core object parameter that adds nothing; its constructor only calls the base.
 */
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class RenraNexObject_Param : RenraNex.GH.Core.Params.RenraNexObject_Param
{
    public RenraNexObject_Param() : base()
    {
    }
}
