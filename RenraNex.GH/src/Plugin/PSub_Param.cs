/*
 * Subclass of the STUDIO PSub parameter that only replaces its icon with the RenraNex red one.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class PSub_Param : STUDIO.GH.Params.PSub_Param
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public PSub_Param() : base()
    {
    }
}
