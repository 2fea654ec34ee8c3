/*
 * Subclass of the STUDIO layout setup parameter whose only change is the RenraNex red icon; the
 * constructor defers to the base.
 */
using System.Drawing;
using Grasshopper.Kernel;

namespace RenraNex.GH.Plugin;

public class LayoutSetup_Param : STUDIO.GH.Params.LayoutSetup_Param
{
    protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
    public LayoutSetup_Param() : base()
    {
    }
}
