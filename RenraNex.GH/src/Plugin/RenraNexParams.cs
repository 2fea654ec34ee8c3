/*
 * Subclass of the core structure parameter that adds nothing; its constructor only calls the base.
 */
using Grasshopper.Kernel;
using STUDIO.GH;

namespace RenraNex.GH.Plugin;

public class RenraNexParams : RenraNex.GH.Core.Params.Structure_Param
{
    public RenraNexParams() : base()
    {
    }
}
